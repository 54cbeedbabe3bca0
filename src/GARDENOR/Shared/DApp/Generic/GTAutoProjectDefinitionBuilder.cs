using GARDENOR.Shared.DApp.Generic.Builder;

namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// Base definition builder for auto projects; active only outside admin mode,
    /// for users who may see auto projects and hold an auto project license.
    /// </summary>
    // ReSharper disable once IdentifierTypo
    // ReSharper disable once RedundantNameQualifier
    public abstract class GTAutoProjectDefinitionBuilder : GTAbstractDefinitionBuilder
    {
        #region Methods

        /// <summary>
        /// All three must hold. The "gardenor:admin" command-line argument turns auto-project
        /// definitions off whatever the user's rights or licence.
        /// </summary>
        protected override bool IsActive()
        {
            return !global::Shared.GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:admin")
                   && GTGlobals.UserRights.CanSeeAutoProject
                   && GTGlobals.LicenseManager.CheckLicense(new AutoProjectApp.DApp.GTAutoProjectLicenseContext(), false);
        }

        #endregion
    }
}
