namespace Shared.DApp.Generic
{
    /// <summary>
    /// This type describes the license context of an project or application or other implementation.
    /// </summary>
    public interface IGTLicenseContext
    {
        string ApplicationName { get; }

        /// <summary>
        /// Adds the given lic name to the failed licenses.
        /// </summary>
        /// <param name="lic"></param>
        void AddFailedLicense(string lic);

        string GetFailedLicenses();
        string GetFeature();
        string GetVersion();
        bool HasEducationLicense();
        bool IsUnderLicenseControl();
        /// <summary>
        /// Returns whether switching to an education licence worked.
        /// </summary>
        bool SwitchToEducation();
    }
}
