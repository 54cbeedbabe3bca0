namespace GARDENOR.ViewModel
{
    #region Using

    using PostSharp.Patterns.Model;
    using global::Shared.ViewModel;

    #endregion

    /// <summary>
    /// PostSharp weaves change notification into every auto-property here.
    /// ExcludeExplicitProperties skips properties with hand-written accessors, so turning one of
    /// these into an explicit getter or setter silently stops the bound screens from updating.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTUserRightDetailsViewModel : GTBindableBaseNoValidation
    {
        #region My Right

        /// <summary>
        /// Keep these as auto-properties so the aspect raises a notification on each set.
        /// </summary>
        public bool CanBorrowLicenses { get; set; }
        public bool CanDisableConfigs { get; set; }
        public bool CanDisableUserConfigs { get; set; }
        public bool CanOpenConfigs { get; set; }
        public bool CanSavePrivateConfigs { get; set; }
        public bool CanSeeAnalyze { get; set; }
        public bool CanSeeAutoProjects { get; set; }
        public bool CanSeeConfigs { get; set; }
        public bool CanSeeCustomizationUi { get; set; }
        public bool CanSeeLicenses { get; set; }
        public bool CanSeeProjectInformation { get; set; }
        public bool CanSeeProjectInformationTab { get; set; }
        public bool CanWorkOnServerRight { get; set; }
        public bool GtfcAdminRight { get; set; }
        public bool PauseSyncRight { get; set; }
        public bool ProjectConfigRight { get; set; }

        public string UserName { get; set; }

        #endregion
    }
}
