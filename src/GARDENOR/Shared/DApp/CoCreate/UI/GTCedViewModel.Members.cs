using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using App_CED.DApp.CoCreate.Enum;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    /// <summary>
    /// Configurator view model of the CoCreate (Modeling) system environment of one level (global,
    /// unit, computer group or user group). The IGTCedSystemEnvs members forward to the private
    /// backing properties of GTCedViewModel.cs in the order those are declared (AllowInteraction ->
    /// FirstYesNo, DefaultLicBorrowDuration -> OptionalNumber, ..., the eight text settings from
    /// TimeoutLicServer to WorkDir -> TextOne..TextEight). FetchData copies the stored record in;
    /// every later change is validated and written back through GTDataBase.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed partial class GTCedViewModel : GTAbstractProjectViewModel<GTCedToolTipViewModel>, IGTCedSystemEnvs, IGTHasStandardSystemEnvs, IGTSystemEnvs, IGTHasDefaults<IGTCedSystemEnvs>, IGTHasIdentifier
    {
        /// <summary>
        /// Lookup key of the validation message, not the message text.
        /// </summary>
        private const string ValidationNoValidPath = "Validation_No_Valid_Path";

        /// <summary>
        /// DelFiles holds its entries in one string, separated by this character (the start task
        /// splits it the same way).
        /// </summary>
        private const char DelFilesDelimiter = ';';

        #region Backing fields of GTCedViewModel.cs

        private GTYesNo firstYesNo;
        private int? optionalNumber;
        private GTYesNo secondYesNo;
        private string title;
        private ObservableCollection<GTCedDelItem> deletedItems;
        private GTYesNo thirdYesNo;
        private GTYesNo fourthYesNo;
        private GTYesNo fifthYesNo;
        private GTYesNo sixthYesNo;
        private GTYesNo seventhYesNo;
        private IGTCedSystemEnvs parentEnvs;
        private GTYesNo eighthYesNo;
        private long identifier;
        private string code;
        private string description;
        private string notes;
        private string remarks;
        private int? sequence;
        private string reference;
        private ObservableCollection<string> tags;
        private GTYesNo ninthYesNo;
        private string label;
        private IGTStandardSystemEnvs standardEnvs;
        private GTYesNo tenthYesNo;

        #endregion

        #region Auxiliary texts (read and written by the GetAuxiliaryText/SetAuxiliaryText accessors)

        private string TextOne { get; set; }
        private string TextTwo { get; set; }
        private string TextThree { get; set; }
        private string TextFour { get; set; }
        private string TextFive { get; set; }
        private string TextSix { get; set; }
        private string TextSeven { get; set; }
        private string TextEight { get; set; }

        #endregion

        #region IGTCedSystemEnvs

        public GTYesNo AllowInteraction
        {
            get { return FirstYesNo; }
            set { FirstYesNo = value; }
        }

        public int? DefaultLicBorrowDuration
        {
            get { return OptionalNumber; }
            set { OptionalNumber = value; }
        }

        public GTYesNo DelDefaultSettings
        {
            get { return SecondYesNo; }
            set { SecondYesNo = value; }
        }

        /// <summary>
        /// The folders to delete, as one string separated by ';'. Written directly and by the
        /// DelFilesCollection setter.
        /// </summary>
        public string DelFiles
        {
            get { return Title2; }
            set
            {
                Title2 = value;
                OnPropertyChanged(nameof(DelFiles));
            }
        }

        public GTYesNo DelPlotDefs
        {
            get { return ThirdYesNo; }
            set { ThirdYesNo = value; }
        }

        public GTYesNo DelSolidPowerDir
        {
            get { return FourthYesNo; }
            set { FourthYesNo = value; }
        }

        public GTYesNo DisplayLangSel
        {
            get { return FifthYesNo; }
            set { FifthYesNo = value; }
        }

        public GTYesNo FilterLang
        {
            get { return SixthYesNo; }
            set { SixthYesNo = value; }
        }

        public GTYesNo GetUsedBy
        {
            get { return SeventhYesNo; }
            set { SeventhYesNo = value; }
        }

        public GTYesNo HpglPlotten
        {
            get { return EighthYesNo; }
            set { EighthYesNo = value; }
        }

        public long Id
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        public string InstallDir
        {
            get { return Code; }
            set
            {
                Code = value;
                OnPropertyChanged(nameof(InstallDir));
            }
        }

        public string JavaHome
        {
            get { return Description; }
            set
            {
                Description = value;
                OnPropertyChanged(nameof(JavaHome));
            }
        }

        /// <summary>
        /// A value that is not in SelectableLangs is not taken; the current language stays.
        /// </summary>
        public string Lang
        {
            get { return GetNotes(); }
            set
            {
                if (SelectableLangs != null && !SelectableLangs.Contains(value))
                    value = GetNotes();

                SetNotes(value);
                OnPropertyChanged(nameof(Lang));
            }
        }

        public string LicenseServer
        {
            get { return GetRemarks(); }
            set
            {
                SetRemarks(value);
                OnPropertyChanged(nameof(LicenseServer));
            }
        }

        public int? MaxLicBorrowDuration
        {
            get { return Sequence; }
            set { Sequence = value; }
        }

        public string PlotFile
        {
            get { return GetReference(); }
            set
            {
                SetReference(value);
                OnPropertyChanged(nameof(PlotFile));
            }
        }

        public GTYesNo ShowLics
        {
            get { return NinthYesNo; }
            set { NinthYesNo = value; }
        }

        public string SolidPowerParts
        {
            get { return GetLabel(); }
            set { SetLabel(value); }
        }

        public IGTStandardSystemEnvs StandardSystemEnvs
        {
            get { return GetStandardEnvs(); }
            set { SetStandardEnvs(value); }
        }

        public GTYesNo StoreLayoutFile
        {
            get { return TenthYesNo; }
            set { TenthYesNo = value; }
        }

        public GTYesNo SyncBeforeProjectStart { get; set; }

        public long SystemEnvId { get; set; }

        public string TimeoutLicServer
        {
            get { return GetAuxiliaryTextOne(); }
            set { SetAuxiliaryTextOne(value); }
        }

        public string TsProDir
        {
            get { return GetAuxiliaryTextTwo(); }
            set { SetAuxiliaryTextTwo(value); }
        }

        public GTCedPdm UsePdm { get; set; }

        public string UserDir
        {
            get { return GetAuxiliaryTextThree(); }
            set { SetAuxiliaryTextThree(value); }
        }

        public GTYesNo UseTsPro { get; set; }

        public string WgmHome
        {
            get { return GetAuxiliaryTextFour(); }
            set { SetAuxiliaryTextFour(value); }
        }

        public string WmdtDir
        {
            get { return GetAuxiliaryTextFive(); }
            set { SetAuxiliaryTextFive(value); }
        }

        public string WmdtDirCustom
        {
            get { return GetAuxiliaryTextSix(); }
            set { SetAuxiliaryTextSix(value); }
        }

        public string WmdtProfile
        {
            get { return GetAuxiliaryTextSeven(); }
            set { SetAuxiliaryTextSeven(value); }
        }

        public string WorkDir
        {
            get { return GetAuxiliaryTextEight(); }
            set { SetAuxiliaryTextEight(value); }
        }

        public GTYesNo WritePlotDefs { get; set; }

        /// <summary>
        /// Returns this instance unchanged, as the other environment view models do.
        /// </summary>
        public IGTCedSystemEnvs SetToDefault()
        {
            return this;
        }

        #endregion

        #region View state

        /// <summary>
        /// The entries of DelFiles, one per folder, for the cleanup list. Assigning a collection
        /// writes its paths back into DelFiles; changes inside the collection do not, until
        /// OnSave or OnDelete run.
        /// </summary>
        public ObservableCollection<GTCedDelItem> DelFilesCollection
        {
            get { return DeletedItems; }
            set
            {
                DeletedItems = value;
                DelFiles = JoinDelFiles(value);
            }
        }

        /// <summary>
        /// The values of environment 1 (or the defaults when environment 1 itself is edited), shown
        /// next to the values of this level.
        /// </summary>
        public IGTCedSystemEnvs GlobalValues
        {
            get { return ParentEnvs; }
            set
            {
                ParentEnvs = value;
                OnPropertyChanged(nameof(GlobalValues));
            }
        }

        /// <summary>
        /// The languages Lang may take.
        /// </summary>
        public ObservableCollection<string> SelectableLangs
        {
            get { return GetTags(); }
            set
            {
                SetTags(value);
                OnPropertyChanged(nameof(SelectableLangs));
            }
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
                    case nameof(InstallDir):
                        return InstallDir.IsEmpty() || InstallDir.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(SolidPowerParts):
                        return SolidPowerParts.IsEmpty() || SolidPowerParts.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(TsProDir):
                        return TsProDir.IsEmpty() || TsProDir.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(UserDir):
                        return UserDir.IsEmpty() || UserDir.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(WgmHome):
                        return WgmHome.IsEmpty() || WgmHome.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(WmdtDir):
                        return WmdtDir.IsEmpty() || WmdtDir.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(WmdtDirCustom):
                        return WmdtDirCustom.IsEmpty() || WmdtDirCustom.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                    case nameof(WorkDir):
                        return WorkDir.IsEmpty() || WorkDir.IsValidPath() ? null : GTLangUtil.GetTranslation(ValidationNoValidPath);
                }

                return null;
            }
        }

        #endregion

        #region Load, edit and save

        /// <summary>
        /// Loads the system environment with the given id. IsInit is off while the values are copied,
        /// so the load itself saves nothing; an unknown id leaves the view model uninitialised.
        /// </summary>
        public void FetchData(long id, GTAccessGroupType type)
        {
            IsInit = false;
            var cedEnv = GTDataBase.GetInstance().GetSystemEnv<IGTCedSystemEnvs>(id);
            if (cedEnv == null)
                return;

            Id = cedEnv.Id;
            SystemEnvId = cedEnv.SystemEnvId;
            StandardSystemEnvs = cedEnv.StandardSystemEnvs;

            // The language list is the one the Modeling projects offer; it is set before Lang,
            // which only takes a value from it.
            SelectableLangs = new ObservableCollection<string>(new GTTblCedProjectDTO().GetSelectableLangs());

            AllowInteraction = cedEnv.AllowInteraction;
            DefaultLicBorrowDuration = cedEnv.DefaultLicBorrowDuration;
            DelDefaultSettings = cedEnv.DelDefaultSettings;
            DelFiles = cedEnv.DelFiles;
            DelPlotDefs = cedEnv.DelPlotDefs;
            DelSolidPowerDir = cedEnv.DelSolidPowerDir;
            DisplayLangSel = cedEnv.DisplayLangSel;
            FilterLang = cedEnv.FilterLang;
            GetUsedBy = cedEnv.GetUsedBy;
            HpglPlotten = cedEnv.HpglPlotten;
            InstallDir = cedEnv.InstallDir;
            JavaHome = cedEnv.JavaHome;
            Lang = cedEnv.Lang;
            LicenseServer = cedEnv.LicenseServer;
            MaxLicBorrowDuration = cedEnv.MaxLicBorrowDuration;
            PlotFile = cedEnv.PlotFile;
            ShowLics = cedEnv.ShowLics;
            SolidPowerParts = cedEnv.SolidPowerParts;
            StoreLayoutFile = cedEnv.StoreLayoutFile;
            SyncBeforeProjectStart = cedEnv.SyncBeforeProjectStart;
            TimeoutLicServer = cedEnv.TimeoutLicServer;
            TsProDir = cedEnv.TsProDir;
            UsePdm = cedEnv.UsePdm;
            UserDir = cedEnv.UserDir;
            UseTsPro = cedEnv.UseTsPro;
            WgmHome = cedEnv.WgmHome;
            WmdtDir = cedEnv.WmdtDir;
            WmdtDirCustom = cedEnv.WmdtDirCustom;
            WmdtProfile = cedEnv.WmdtProfile;
            WorkDir = cedEnv.WorkDir;
            WritePlotDefs = cedEnv.WritePlotDefs;

            // One entry per folder; the entry's Id is its position and is what the cleanup list
            // passes to OnSave and OnDelete.
            DelFilesCollection = new ObservableCollection<GTCedDelItem>(
                (DelFiles ?? string.Empty)
                    .Split(new[] { DelFilesDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                    .Select((path, index) => new GTCedDelItem { Id = index, Path = path }));

            // Environment 1 is the global one: it is compared with the defaults, every other level
            // with environment 1.
            if (id == 1)
            {
                GlobalValues = new GTTblCedSystemEnv().AsInterface();
                GlobalValues.SetToDefault();
            }
            else
            {
                GlobalValues = GTDataBase.GetInstance().GetSystemEnv<IGTCedSystemEnvs>(1);
            }

            InitToolTips(id == 1);
            // Last, so only changes made after the full load reach ChangeSetting.
            IsInit = true;
        }

        /// <summary>
        /// Removes the cleanup entry with the given Id and writes the remaining entries to DelFiles.
        /// </summary>
        public void OnDelete(int id)
        {
            var item = DelFilesCollection?.FirstOrDefault(x => x.Id == id);
            if (item == null)
                return;

            DelFilesCollection.Remove(item);
            DelFiles = JoinDelFiles(DelFilesCollection);
        }

        /// <summary>
        /// Writes the cleanup entries, including the edited entry with the given Id, to DelFiles.
        /// </summary>
        public void OnSave(int id)
        {
            DelFiles = JoinDelFiles(DelFilesCollection);
        }

        /// <summary>
        /// Equality is the Id alone; GTDataBase.Save finds the stored row this way.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IGTCedSystemEnvs sysEnv && Id == sysEnv.Id;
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
        /// All checks run; each can only clear IsValid. An empty path is valid.
        /// </summary>
        private bool Validate()
        {
            IsValid = true;
            if (!InstallDir.IsEmpty() && !InstallDir.IsValidPath()) IsValid = false;
            if (!SolidPowerParts.IsEmpty() && !SolidPowerParts.IsValidPath()) IsValid = false;
            if (!TsProDir.IsEmpty() && !TsProDir.IsValidPath()) IsValid = false;
            if (!UserDir.IsEmpty() && !UserDir.IsValidPath()) IsValid = false;
            if (!WgmHome.IsEmpty() && !WgmHome.IsValidPath()) IsValid = false;
            if (!WmdtDir.IsEmpty() && !WmdtDir.IsValidPath()) IsValid = false;
            if (!WmdtDirCustom.IsEmpty() && !WmdtDirCustom.IsValidPath()) IsValid = false;
            if (!WorkDir.IsEmpty() && !WorkDir.IsValidPath()) IsValid = false;
            return IsValid;
        }

        /// <summary>
        /// The paths of the entries, in list order, joined with the DelFiles delimiter; empty for no
        /// list.
        /// </summary>
        private static string JoinDelFiles(ObservableCollection<GTCedDelItem> items)
        {
            return items == null
                ? string.Empty
                : string.Join(DelFilesDelimiter.ToString(), items.Select(x => x.Path));
        }

        #endregion
    }
}
