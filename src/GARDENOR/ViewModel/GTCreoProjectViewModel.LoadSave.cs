/*
 * Loads one Creo project record from the database into this view model, copies user edits back
 * into the same record, and saves it. The handlers at the end let the user pick files and folders
 * for it. FetchData must find a record and finish before ChangeSetting or Save do anything,
 * because both return early while IsInit is false. The shared _tblProject record carries the data:
 * FetchData reads it into properties, ChangeSetting writes those properties back only after
 * Validate passes, and Save persists the record as it stands. The folder handlers only set
 * properties.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Api.Enums.ELROTRA;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.Database;
using GARDENOR.Core;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.ViewModel {
    /// <summary>
    /// Project view model
    /// </summary>
    public partial class GTCreoProjectViewModel : GTAbstractProjectViewModel<GTCreoProjectToolTipViewModel>, IGTIsSortable {
        #region Properties

        /// <summary>
        /// User defined application name
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Default Focus this ProjectNameField
        /// </summary>
        public bool ProjectNameFocus {
            get => _projectNameFocus;
            set {
                // While CommentFocus is true, the new value is dropped, so the project name field
                // cannot take focus away from the comment.
                if (CommentFocus) return;
                // The notification is raised here even if the value is unchanged, and SetProperty
                // raises it again only when the value differs.
                OnPropertyChanged("ProjectNameFocus");
                SetProperty(ref _projectNameFocus, value, "ProjectNameFocus");
            }
        }

        /// <summary>
        /// Pro/Web.Link WF cache directory
        /// </summary>
        public string PtcWfCache { get; set; }

        /// <summary>
        /// Pro/Web.Link WF root directory
        /// </summary>
        public string PtcWfRoot { get; set; }

        /// <summary>
        /// Preferred Creo release
        /// </summary>
        public GTProePathId Release { get; set; }

        /// <summary>
        /// Sort position
        /// </summary>
        public int SortPos { get; set; }

        /// <summary>
        /// Sync before project start property
        /// </summary>
        public GTYesNo SyncBeforeProjectStart { get; set; }

        /// <summary>
        /// Sync macro keys from application to user
        /// </summary>
        public GTYesNo SyncKey { get; set; }

        /// <summary>
        /// Command for image and folder selection
        /// </summary>
        public ICommand TextBoxButtonCmdWithParameter => TxTBoxButtonCmdWithParameter ?? (TxTBoxButtonCmdWithParameter = new GTSimpleCommand {
            CanExecuteDelegate = _ => true,
            ExecuteDelegate = x => {
                // Parameters that are not strings are ignored, and a string matching none of the
                // names below does nothing; the names are distinct, so at most one handler runs.
                if (!(x is string param)) return;
                if (param == "Image") ChangeImage();
                if (param == "ApplProjectDir") ChangeProjectFolder();
                if (param == "DataDir") ChangeDataFolder();
                if (param == "ProeUserDir") ChangeProeUserDir();
                if (param == "FixedPath") ChangeFixedCreoPath();
                if (param == "WfRoot") ChangeWfRoot();
                if (param == "WfCache") ChangeWfCache();
                if (param == "CreoAgentHome") ChangeCreoAgentHome();
            }
        });

        /// <summary>
        /// Set execution mode preferred external
        /// </summary>
        public int UseExternalStart { get; set; }

        /// <summary>
        /// Using the projects group functionality
        /// </summary>
        public bool UseProjectGroups { get; set; }

        #endregion

        #region Public

        /// <summary>
        /// Fetches the data
        /// </summary>
        public void FetchData(long id) {
            // IsInit stays false while the properties are filled, so ChangeSetting and Save return
            // early during loading.
            IsInit = false;
            _tblProject = new GTCreoDatabase().GetProjectById(id);
            // If no project has this id, IsInit is never set back to true, and later edits are
            // neither copied nor saved.
            if (_tblProject == null) return;

            ToolTips.SetProject(_tblProject);
            Id = _tblProject.IntProjectId;
            ProjectName = _tblProject.TxtProjectName;
            ApplProjectDir = _tblProject.TxtApplprojectdir;
            DisplayName = _tblProject.TxtApplProiName;
            DataDir = _tblProject.TxtElrotraData;
            Comment = _tblProject.TxtComment;
            Release = _tblProject.GetCreoRelease();
            AppType = _tblProject.GetCreoType();
            ProeStdKey = _tblProject.TxtProeKey;
            SyncKey = _tblProject.ElrotraSyncProekeys;
            ProeUserDir = _tblProject.TxtProeUserDir;
            ProeDir = _tblProject.TxtProeDir;
            Lang = _tblProject.GetCreoLang();
            FilterCreoLang = _tblProject.FilterCreoLang;
            UseProjectGroups = _tblProject.BlnUseGroups;
            IsLocked = _tblProject.BlnLocked;
            IsHidden = _tblProject.BlnHidden;
            SortPos = _tblProject.SortPos;
            ExternStartCmd = _tblProject.ExternStartCmd;
            ExternStartCmdArgs = _tblProject.ExternStartCmdArgs;
            // A missing value in the record is treated as 0.
            UseExternalStart = _tblProject.UseExternStart ?? 0;
            // An empty or "-1" ship code becomes "", so "-1" in HighestShipCode gives MaxVersion
            // "". The same rule applies to MinVersion on the next line.
            MaxVersion = _tblProject.HighestShipCode.IsEmpty() || _tblProject.HighestShipCode == "-1" ? "" : _tblProject.HighestShipCode;
            MinVersion = _tblProject.LowestShipCode.IsEmpty() || _tblProject.LowestShipCode == "-1" ? "" : _tblProject.LowestShipCode;
            ProjectImage = _tblProject.TxtProjectImage;
            // The loaded bounds are added to _creoVersions when missing, so the list always
            // contains the current values, including "" if a bound was cleared above.
            if (!_creoVersions.Contains(MaxVersion)) _creoVersions.Add(MaxVersion);
            if (!_creoVersions.Contains(MinVersion)) _creoVersions.Add(MinVersion);
            PtcWfCache = _tblProject.PtcWfCache;
            PtcWfRoot = _tblProject.PtcWfRoot;
            CreoAgentHome = _tblProject.CreoAgentHome;
            MaxBorrowDuration = _tblProject.MaxLicBorrowDuration;
            DefaultBorrowDuration = _tblProject.DefaultLicBorrowDuration;
            SyncBeforeProjectStart = _tblProject.SyncBeforeProjectStart;
            // The entry of the Creo licence servers' list with the project's id, which the page's
            // choice lists.
            var licSrv = new GTCreoDatabase().GetPtcLicServerById(_tblProject.PtcDefaultLicServer);
            // The matching entry is taken from the licence server view model's list by IntId, so
            // the selection is an item of that list. If that service is not registered or has no
            // match, the entry read from the database is used.
            LicServer = Ioc.Default.GetService<GTCreoLicServerViewModel>()?.FetchForLoadedDatabase().LicServerWithEmpty.FirstOrDefault(x => x.IntId == licSrv.IntId) ?? licSrv;

            // System settings are read with id 1, and the global default licence server is
            // resolved from their PTCDefaultLicServer.
            GlobalValues = new GTCreoDatabase().GetSystemEnv(1);
            GlobalLicServer = new GTCreoDatabase().GetPtcLicServerById((long?)GlobalValues.PTCDefaultLicServer);

            InitToolTips(false);
            // Loading is complete here; the DataDir shortening below runs with IsInit already
            // true.
            IsInit = true;

            if (DataDir.IsEmpty()) return;
            // A data directory under the parametric data folder keeps only its last segment: if
            // that folder is D:\Data and DataDir is D:\Data\ProjA, DataDir becomes "ProjA". The
            // test is a plain string prefix.
            if (DataDir.StartsWith(GTAppUtil.GetDataFolder("parametric"))) DataDir = Path.GetFileName(DataDir);
        }

        #endregion

        #region PropertyChanged

        /// <summary>
        /// Register for changed properties
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void ChangeSetting(string propertyName) {
            // Changes to IsValid are skipped because Validate, called just below, assigns IsValid
            // on every pass.
            if (!IsInit) return;
            if (propertyName == "IsValid") return;

            // When validation fails, the record is left as it is, so it keeps the values from the
            // last valid pass.
            if (!Validate()) return;
            _tblProject.TxtProjectName = ProjectName;
            _tblProject.TxtApplprojectdir = ApplProjectDir;
            _tblProject.TxtApplProiName = DisplayName;
            _tblProject.TxtElrotraData = DataDir;
            _tblProject.TxtComment = Comment;
            _tblProject.SetCreoRelease(Release);
            _tblProject.SetCreoType(AppType);
            _tblProject.TxtProeKey = ProeStdKey;
            _tblProject.ElrotraSyncProekeys = SyncKey;
            _tblProject.TxtProeUserDir = ProeUserDir;
            _tblProject.SetCreoLang(Lang);
            _tblProject.FilterCreoLang = FilterCreoLang;
            _tblProject.BlnUseGroups = UseProjectGroups;
            _tblProject.BlnLocked = IsLocked;
            _tblProject.BlnHidden = IsHidden;
            _tblProject.HighestShipCode = MaxVersion;
            _tblProject.LowestShipCode = MinVersion;
            _tblProject.TxtProjectImage = ProjectImage;
            _tblProject.TxtProeDir = ProeDir;
            _tblProject.PtcWfCache = PtcWfCache;
            _tblProject.PtcWfRoot = PtcWfRoot;
            _tblProject.CreoAgentHome = CreoAgentHome;
            _tblProject.SortPos = SortPos;
            _tblProject.MaxLicBorrowDuration = MaxBorrowDuration;
            _tblProject.DefaultLicBorrowDuration = DefaultBorrowDuration;
            _tblProject.SyncBeforeProjectStart = SyncBeforeProjectStart;
            // Only the id of the selected licence server is stored, which FetchData later maps
            // back to a list entry.
            _tblProject.PtcDefaultLicServer = LicServer.IntId;
            _tblProject.UseExternStart = UseExternalStart;
            _tblProject.ExternStartCmd = ExternStartCmd;
            _tblProject.ExternStartCmdArgs = ExternStartCmdArgs;
        }

        /// <summary>
        /// Main save from user input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Save(object sender, PropertyChangedEventArgs e) {
            // The whole record is written in one call, holding whatever ChangeSetting last copied
            // into it; before loading completes nothing is saved.
            if (IsInit) new GTCreoDatabase().SaveProject(_tblProject);
        }

        #endregion

        #region Private

        private void ChangeCreoAgentHome() {
            // The dialog starts at the current agent home, or at the user profile when none is
            // set. A null result leaves the value unchanged.
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(CreoAgentHome ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;
            CreoAgentHome = folder;
        }

        private void ChangeDataFolder() {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(GTAppUtil.GetDataFolder("parametric"), false);
            if (folder == null) return;
            // The chosen folder is stored in its shortened form when it lies under a known data
            // folder.
            DataDir = ShortenDataFolder(folder);
        }

        private void ChangeFixedCreoPath() {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(ProeDir ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;
            ProeDir = folder;
        }

        private void ChangeImage() {
            var folder = GTGenericProjectAdminViewModel.OpenFileDialogForImg();
            // An empty result from the image dialog keeps the current image.
            ProjectImage = folder.IsEmpty() ? ProjectImage : folder;
        }

        private void ChangeProeUserDir() {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;
            ProeUserDir = folder;
        }

        private void ChangeProjectFolder() {
            // Unlike the other folder pickers, this one passes true as the second argument and
            // starts at the parametric projects folder.
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(GTAppUtil.GetProjectsFolder("parametric"), true);
            if (folder == null) return;
            ApplProjectDir = folder;
        }

        private void ChangeWfCache() {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(PtcWfCache ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;
            PtcWfCache = folder;
        }

        private void ChangeWfRoot() {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(PtcWfRoot ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;
            PtcWfRoot = folder;
        }

        /// <summary>
        /// The folder is first compared with the main sync server's data path. With path \\srv\sync
        /// and app system "X", a folder \\srv\sync\X\data\Proj returns "Proj". If there is no main
        /// server, First throws and the catch falls through to the parametric data folder test. Any
        /// other folder is returned unchanged.
        /// </summary>
        private string ShortenDataFolder(string selectedFolder) {
            try {
                var syncFolder = Path.Combine(GTGlobals.GetSyncServer.First(x => x.IsMain).TxtPath, GTAppUtil.GetAppSystem(), "data");
                if (selectedFolder.StartsWith(syncFolder)) return Path.GetFileName(selectedFolder);
            } catch { }
            return selectedFolder.StartsWith(GTAppUtil.GetDataFolder("parametric")) ? Path.GetFileName(selectedFolder) : selectedFolder;
        }

        /// <summary>
        /// The registry entry's name and description are updated only when a registry service is
        /// registered, but the sort-changed message is sent in either case.
        /// </summary>
        private void UpdateProjectInRegistry() {
            var projectRegistry = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<JalleMexRegistry>();
            if (projectRegistry != null) {
                var project = projectRegistry.GetById(Id, JalleMexType.Creo);
                project.DisplayName = DisplayName;
                project.Description = Comment;
            }
            GTMessenger.Send<GTSortChangedMessage>();
        }

        /// <summary>
        /// Every check runs, and IsValid ends false if any one fails. Directory fields may be
        /// empty, but a non-empty one must pass IsValidPath. The name is checked by the database
        /// with this project's own Id passed in.
        /// </summary>
        private bool Validate() {
            IsValid = true;
            if (ProjectName.IsEmpty()) IsValid = false;
            if (!new GTCreoDatabase().CheckProjectName(ProjectName, false, Id)) IsValid = false;
            if (!ApplProjectDir.IsEmpty() && !ApplProjectDir.IsValidPath()) IsValid = false;
            if (DisplayName.IsEmpty()) IsValid = false;
            if (!DataDir.IsEmpty() && !DataDir.IsValidPath()) IsValid = false;
            if (!ProeStdKey.IsEmpty() && !ProeStdKey.IsValidPath()) IsValid = false;
            return IsValid;
        }

        #endregion
    }
}
