using System.ComponentModel;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Extensions;
using Shared.i18n;
using GTYesNo = global::Shared.Enums.ELROTRA.GTYesNo;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// The Inventor system environment members of the configurator view model: the settings of
    /// IGTInvSystemEnvs, loading one environment from the database (FetchData) and saving every
    /// later change.
    /// </summary>
    public sealed partial class GTInventorViewModel
    {
        /// <summary>
        /// Lookup key of the validation message, not the message text.
        /// </summary>
        private const string ValidationNoValidPath = "Validation_No_Valid_Path";

        #region IGTInvSystemEnvs

        public GTInvAddInLocation AddInLocation { get; set; }

        public GTYesNo CanSelectMode { get; set; }

        /// <summary>
        /// Kept in configFileLocationSetting; the setter raises the change itself, so the change is
        /// saved like those of the auto-properties.
        /// </summary>
        public GTInvConfigFileLocation ConfigLocation
        {
            get => configFileLocationSetting;
            set
            {
                configFileLocationSetting = value;
                OnPropertyChanged();
            }
        }

        public string ConfigPath { get; set; }

        public string ContentCenterDir { get; set; }

        public GTYesNo CopyAddIns { get; set; }

        public GTYesNo CopyApplConfig { get; set; }

        public GTYesNo CopyContentCenterLibs { get; set; }

        public GTYesNo CopyCustomFile { get; set; }

        public GTYesNo CopyPrjFile { get; set; }

        public string Data { get; set; }

        public int? DefaultLicBorrowDuration { get; set; }

        public GTYesNo DelAddInsDependent { get; set; }

        public GTYesNo DelAddInsIndependent { get; set; }

        public GTYesNo DelApplConfig { get; set; }

        public GTYesNo DelContentCenterLibs { get; set; }

        public GTYesNo DelCustomFile { get; set; }

        public GTYesNo DelPrjFile { get; set; }

        public GTYesNo EnableStopBatches { get; set; }

        public GTYesNo FilterLang { get; set; }

        /// <summary>
        /// The database id of this environment, kept in numberSettingOne.
        /// </summary>
        public long Id
        {
            get => numberSettingOne;
            set => numberSettingOne = value;
        }

        /// <summary>
        /// Kept in languageSetting; the setter raises the change itself.
        /// </summary>
        public GTInventorLang Lang
        {
            get => languageSetting;
            set
            {
                languageSetting = value;
                OnPropertyChanged();
            }
        }

        public int? MaxLicBorrowDuration { get; set; }

        public GTYesNo SyncBeforeProjectStart { get; set; }

        /// <summary>
        /// Kept in numberSettingTwo.
        /// </summary>
        public long SystemEnvId
        {
            get => numberSettingTwo;
            set => numberSettingTwo = value;
        }

        public GTInvConfigFileLocation UiLocation { get; set; }

        public string UserApplConfig { get; set; }

        public string UserConfigDir { get; set; }

        public string UserCustomFile { get; set; }

        #endregion

        /// <summary>
        /// The values of environment 1 (or the defaults when environment 1 itself is edited), kept
        /// in parentEnvironment.
        /// </summary>
        public IGTInvSystemEnvs GlobalValues
        {
            get => parentEnvironment;
            set => parentEnvironment = value;
        }

        /// <summary>
        /// Column validation for the bindings: null when valid. An empty path is always valid.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(ConfigPath):
                        return IsEmptyOrValidPath(ConfigPath) ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(ContentCenterDir):
                        return IsEmptyOrValidPath(ContentCenterDir) ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(Data):
                        return IsEmptyOrValidPath(Data) ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(InstallDir):
                        return IsEmptyOrValidPath(InstallDir) ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(StartupFolder):
                        return IsEmptyOrValidPath(StartupFolder) ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(UiPath):
                        return IsEmptyOrValidPath(UiPath) ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(UserConfigDir):
                        return IsEmptyOrValidPath(UserConfigDir) ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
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
            var invEnv = GTDataBase.GetInstance().GetSystemEnv<IGTInvSystemEnvs>(id);
            if (invEnv == null)
                return;

            Id = invEnv.Id;
            SystemEnvId = invEnv.SystemEnvId;
            StandardSystemEnvs = invEnv.StandardSystemEnvs;

            AddInLocation = invEnv.AddInLocation;
            CanSelectMode = invEnv.CanSelectMode;
            ConfigLocation = invEnv.ConfigLocation;
            ConfigPath = invEnv.ConfigPath;
            ContentCenterDir = invEnv.ContentCenterDir;
            CopyAddIns = invEnv.CopyAddIns;
            CopyApplConfig = invEnv.CopyApplConfig;
            CopyContentCenterLibs = invEnv.CopyContentCenterLibs;
            CopyCustomFile = invEnv.CopyCustomFile;
            CopyPrjFile = invEnv.CopyPrjFile;
            Data = invEnv.Data;
            DefaultLicBorrowDuration = invEnv.DefaultLicBorrowDuration;
            DelAddInsDependent = invEnv.DelAddInsDependent;
            DelAddInsIndependent = invEnv.DelAddInsIndependent;
            DelApplConfig = invEnv.DelApplConfig;
            DelContentCenterLibs = invEnv.DelContentCenterLibs;
            DelCustomFile = invEnv.DelCustomFile;
            DelPrjFile = invEnv.DelPrjFile;
            EnableStopBatches = invEnv.EnableStopBatches;
            FilterLang = invEnv.FilterLang;
            InstallDir = invEnv.InstallDir;
            Lang = invEnv.Lang;
            MaxLicBorrowDuration = invEnv.MaxLicBorrowDuration;
            StartupFolder = invEnv.StartupFolder;
            SyncBeforeProjectStart = invEnv.SyncBeforeProjectStart;
            UiLocation = invEnv.UiLocation;
            UiPath = invEnv.UiPath;
            UserApplConfig = invEnv.UserApplConfig;
            UserConfigDir = invEnv.UserConfigDir;
            UserCustomFile = invEnv.UserCustomFile;

            // Environment 1 is the global one: it is compared with the defaults, every other level
            // with environment 1.
            if (id == 1)
            {
                GlobalValues = new GTTblInvSystemEnv().AsInterface();
                GlobalValues.SetToDefault();
            }
            else
            {
                GlobalValues = GTDataBase.GetInstance().GetSystemEnv<IGTInvSystemEnvs>(1);
            }

            InitToolTips(id == 1);
            // Last, so only changes made after the full load reach ChangeSetting.
            IsInit = true;
        }

        /// <summary>
        /// Returns this instance unchanged, as the other environment view models do.
        /// </summary>
        public IGTInvSystemEnvs SetToDefault()
        {
            return this;
        }

        /// <summary>
        /// Equality is the Id alone; GTDataBase.Save finds the stored row this way.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IGTInvSystemEnvs sysEnv && Id == sysEnv.Id;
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

        private static bool IsEmptyOrValidPath(string path)
        {
            return path.IsEmpty() || path.IsValidPath();
        }

        /// <summary>
        /// All checks run; each can only clear IsValid.
        /// </summary>
        private bool Validate()
        {
            IsValid = IsEmptyOrValidPath(ConfigPath)
                      && IsEmptyOrValidPath(ContentCenterDir)
                      && IsEmptyOrValidPath(Data)
                      && IsEmptyOrValidPath(InstallDir)
                      && IsEmptyOrValidPath(StartupFolder)
                      && IsEmptyOrValidPath(UiPath)
                      && IsEmptyOrValidPath(UserConfigDir);
            return IsValid;
        }
    }
}
