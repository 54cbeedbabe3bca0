using System.ComponentModel;
using App_SolidWorks.DApp.SolidWorks.Enums;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.SolidWorks.UI.ToolTips;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// Configurator view model of the SolidWorks system environment of one level (global, unit,
    /// computer group or user group). FetchData copies the stored record in; every later change is
    /// validated and written back through GTDataBase.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTSolidWorksViewModel : GTAbstractProjectViewModel<GTSolidWorksToolTipViewModel>, IGTSwxSystemEnvs,
        IGTHasStandardSystemEnvs, IGTHasDefaults<IGTSwxSystemEnvs>, IGTHasIdentifier, IGTSystemEnvs
    {
        /// <summary>
        /// Lookup key of the validation message, not the message text.
        /// </summary>
        private const string ValidationNoValidPath = "Validation_No_Valid_Path";

        #region IGTSwxSystemEnvs

        public GTYesNo CopySldReg { get; set; }

        public string Data { get; set; }

        public string DefaultLicBorrowDuration { get; set; }

        public GTYesNo DelConfigCurrentUser { get; set; }

        public GTYesNo EnableStopBatches { get; set; }

        public GTYesNo FilterLang { get; set; }

        public GTYesNo GetUsedBy { get; set; }

        public long Id { get; set; }

        public string InstallDir { get; set; }

        public GTSolidWorksLang Lang { get; set; }

        public int? MaxLicBorrowDuration { get; set; }

        public GTYesNo ShowLics { get; set; }

        public IGTStandardSystemEnvs StandardSystemEnvs { get; set; }

        public string StartupFolder { get; set; }

        public GTYesNo SyncBeforeProjectStart { get; set; }

        public long SystemEnvId { get; set; }

        public int? TimeoutFlexNetServer { get; set; }

        public string UserConfigDir { get; set; }

        public string UserConfigSldreg { get; set; }

        #endregion

        /// <summary>
        /// The values of environment 1 (or the defaults when environment 1 itself is edited), shown
        /// next to the values of this level.
        /// </summary>
        public IGTSwxSystemEnvs GlobalValues { get; set; }

        /// <summary>
        /// Column validation for the bindings: null when valid. An empty path is always valid.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(Data):
                        return Data.IsEmpty() || Data.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(InstallDir):
                        return InstallDir.IsEmpty() || InstallDir.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(StartupFolder):
                        return StartupFolder.IsEmpty() || StartupFolder.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(UserConfigDir):
                        return UserConfigDir.IsEmpty() || UserConfigDir.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                }

                return null;
            }
        }

        /// <summary>
        /// Loads the system environment with the given id. IsInit is off while the values are copied,
        /// so the load itself saves nothing; an unknown id leaves the view model uninitialised.
        /// </summary>
        public void FetchData(long id, GTAccessGroupType type)
        {
            IsInit = false;
            var swxEnv = GTDataBase.GetInstance().GetSystemEnv<IGTSwxSystemEnvs>(id);
            if (swxEnv == null)
                return;

            Id = swxEnv.Id;
            SystemEnvId = swxEnv.SystemEnvId;
            StandardSystemEnvs = swxEnv.StandardSystemEnvs;

            CopySldReg = swxEnv.CopySldReg;
            Data = swxEnv.Data;
            DefaultLicBorrowDuration = swxEnv.DefaultLicBorrowDuration;
            DelConfigCurrentUser = swxEnv.DelConfigCurrentUser;
            EnableStopBatches = swxEnv.EnableStopBatches;
            FilterLang = swxEnv.FilterLang;
            GetUsedBy = swxEnv.GetUsedBy;
            InstallDir = swxEnv.InstallDir;
            Lang = swxEnv.Lang;
            MaxLicBorrowDuration = swxEnv.MaxLicBorrowDuration;
            ShowLics = swxEnv.ShowLics;
            StartupFolder = swxEnv.StartupFolder;
            SyncBeforeProjectStart = swxEnv.SyncBeforeProjectStart;
            TimeoutFlexNetServer = swxEnv.TimeoutFlexNetServer;
            UserConfigDir = swxEnv.UserConfigDir;
            UserConfigSldreg = swxEnv.UserConfigSldreg;

            // Environment 1 is the global one: it is compared with the defaults, every other level
            // with environment 1.
            if (id == 1)
            {
                GlobalValues = new GTTblSwxSystemEnv().AsInterface();
                GlobalValues.SetToDefault();
            }
            else
            {
                GlobalValues = GTDataBase.GetInstance().GetSystemEnv<IGTSwxSystemEnvs>(1);
            }

            InitToolTips(id == 1);
            // Last, so only changes made after the full load reach ChangeSetting.
            IsInit = true;
        }

        /// <summary>
        /// Returns this instance unchanged, as the other environment view models do.
        /// </summary>
        public IGTSwxSystemEnvs SetToDefault()
        {
            return this;
        }

        /// <summary>
        /// Equality is the Id alone; GTDataBase.Save finds the stored row this way.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IGTSwxSystemEnvs sysEnv && Id == sysEnv.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Every change after loading (except IsValid itself) is validated and, when valid, saved.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
            if (!IsInit)
                return;

            if (propertyName != nameof(IsValid) && Validate())
                GTDataBase.GetInstance().Save(GTDabaseExtensions.AsInterface(this));
        }

        protected override void Save(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// All checks run; each can only clear IsValid.
        /// </summary>
        private bool Validate()
        {
            IsValid = true;
            if (!Data.IsEmpty() && !Data.IsValidPath()) IsValid = false;
            if (!InstallDir.IsEmpty() && !InstallDir.IsValidPath()) IsValid = false;
            if (!StartupFolder.IsEmpty() && !StartupFolder.IsValidPath()) IsValid = false;
            if (!UserConfigDir.IsEmpty() && !UserConfigDir.IsValidPath()) IsValid = false;
            return IsValid;
        }
    }
}
