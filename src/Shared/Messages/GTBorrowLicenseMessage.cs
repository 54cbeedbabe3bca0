using Shared.License;

namespace Shared.Messages
{
    /// <summary>
    /// Asks for the licences of a context to be borrowed for some days.
    /// </summary>
    public class GTBorrowLicenseMessage
    {
        public GTBorrowLicenseMessage(double days, GTAbstractLicenseContext licenseContext)
        {
            Days = days;
            LicenseContext = licenseContext;
        }

        public double Days { get; }

        public GTAbstractLicenseContext LicenseContext { get; }
    }
}
