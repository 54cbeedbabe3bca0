namespace Shared.License
{
    /// <summary>
    /// Defines license key names and values
    /// </summary>
    public static class GTLicKeys
    {
        /// <summary>
        /// The version of software or component being deployed in the production environment.
        /// </summary>
        /// <remarks>Ensure the version string is updated to reflect the correct release when preparing
        /// for production deployment. This helps with tracking deployments and troubleshooting issues related to
        /// specific
        /// releases.
        /// </remarks>
        public const string Version = "10.0";

        /// <summary>
        /// Represents the main key for license information.
        /// </summary>
        /// <remarks>The MainKey constant is used to retrieve or refer to the primary license key value
        /// within the application.
        /// </remarks>
        public const string MainKey = "gardenor_main";

        /// <summary>
        /// Represents the license key used for Creo license validation.
        /// </summary>
        public const string CreoKey = "gardenor_creo";

        /// <summary>
        /// Application key with in license validation
        /// </summary>
        public const string AppKey = "gardenor_apps";

        /// <summary>
        /// Enables advanced extension features and integrations for the application.
        /// </summary>
        public const string AdvExt = "gardenor_adv_ext";

        /// <summary>
        /// Gets the constant string used to represent the CED key.
        /// </summary>
        /// <remarks>This field is typically used in scenarios where the CED key needs to be referenced
        /// consistently throughout the application.</remarks>
        public const string CedKey = "gardenor_ced";

        /// <summary>
        /// Gets the name of the SolidWorks solution integration component.
        /// </summary>
        public const string SolidWorks = "gardenor_solid_works";

        /// <summary>
        /// Represents the identifier for Autodesk Inventor within the system.
        /// </summary>
        /// <remarks>Use this constant when checking compatibility, referencing, or integrating with
        /// Autodesk Inventor features. This helps encapsulate and differentiate Autodesk Inventor from other
        /// CAD tools.
        /// </remarks>
        public const string Inventor = "gardenor_inventor";

        /// <summary>
        /// Comma-separated list of compatible Creo versions used by Parametric for compatibility checks.
        /// </summary>
        public const string SupportedCreoVersionsParametric = "Creo2, Creo3, Creo4, Creo5, Creo6, Creo7, Creo8, Creo9, Creo10, Creo10Plus, Creo11";
    }
}
