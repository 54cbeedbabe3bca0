using Shared.License;

namespace GARDENOR.Core.DApp.CoCreate
{
    /// <summary>
    /// License context for the feature "gardenor_ced". Education mode is off until
    /// InitEducationMode is called.
    /// </summary>
    public class GTCedLicenseContext : GTAbstractLicenseContext
    {
        public GTCedLicenseContext()
        {
            CheckEducationFunction = () => false;
        }

        public override string GetFeature()
        {
            return "gardenor_ced";
        }

        internal void InitEducationMode(string licEntry)
        {
            // The licEntry argument is ignored; any call turns education mode on for good.
            CheckEducationFunction = () => true;
        }
    }
}
