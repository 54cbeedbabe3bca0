/*
 * Backs the editing form of one modeling project: it holds the project's names, comment, flags,
 * image and directory settings, checks them column by column for the binding layer, and writes
 * edits back to storage. Edits to Comment and DisplayName go through UpdateProjectInRegistry,
 * while IsHidden, IsLocked and ProjectImage raise a change notification and then hand the stored
 * record _tblProject to a new GTModelingProjectBuilder. Nothing is written until IsInit is true,
 * so values assigned while the model is being filled stay in memory only. The text box buttons of
 * the view share one command whose string parameter picks the matching Change method.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GARDENOR.Core.DApp.CoCreate;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;
using Shared.Extensions;
using Shared.i18n;
using Dapp = App_CED.DApp.CoCreate;
using Utils = Shared.Util;
using IGeneral = Shared.DApp.Generic;
namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTModelingProjectViewModel : GARDENOR.Shared.ViewModel.GTAbstractProjectViewModel<ToolTips.GTCedProjectToolTipViewModel>, IGeneral.IGTIsSortable
    {
        /// <summary>
        /// These two focus flags block each other: while one is true, the setter of the other
        /// ignores every assignment, including one to false.
        /// </summary>
        private bool _commentFocus;
        private bool _projectNameFocus;
        private string _projectImage;
        private string _comment;
        private string _displayName;

        /// <summary>
        /// Basic constant ressource string for no valid path error
        /// </summary>
        private const string NoValidPath = "Validation_No_Valid_Path";
        /// <summary>
        /// Basic constant ressource string for empty not allowed error
        /// </summary>
        private const string ValidationRequired = "Validation_Required";

        /// <summary>
        /// Stored project record that IsHidden, IsLocked and ProjectImage pass to
        /// GTModelingProjectBuilder.CreateOne after a change.
        /// </summary>
        private global::Shared.DB.Model.GTTblCedProjectDTO _tblProject;
        private global::Shared.Enums.ELROTRA.GTYesNo _isHidden;
        private global::Shared.Enums.ELROTRA.GTYesNo _isLocked;

        #region properties
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                // SetProperty returns false when the new value equals the old one, so assigning
                // the same comment again neither writes nor notifies.
                if (!SetProperty(ref _comment, value, nameof(Comment)))
                    return;

                // While IsInit is false the value is only kept in the field, so filling the model
                // from storage does not write it straight back.
                if (!IsInit)
                    return;

                // Change database entry
                UpdateProjectInRegistry();

                // This second notification comes after the registry update, on top of whatever
                // SetProperty raised.
                OnPropertyChanged(nameof(Comment));
            }
        }
        public bool CommentFocus
        {
            get
            {
                return _commentFocus;
            }
            set
            {
                // If ProjectNameFocus is true, CommentFocus keeps its current value, even when
                // false is assigned.
                if (!ProjectNameFocus)
                    SetProperty(ref _commentFocus, value, nameof(CommentFocus));
            }
        }
        public string CorpDir { get; set; }
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                // Same flow as Comment: an unchanged value or a model that is not yet initialised
                // stops here before any write.
                if (!SetProperty(ref _displayName, value, nameof(DisplayName)))
                    return;

                if (!IsInit)
                    return;

                // Change database entry
                UpdateProjectInRegistry();

                OnPropertyChanged(nameof(DisplayName));
            }
        }
        public Database.Model.Templates.System.IGTCedSystemEnvs GlobalValues { get; set; }
        public int GroupPos { get; set; }
        public long Id { get; set; }

        public string InstallDir { get; set; }
        public global::Shared.Enums.ELROTRA.GTYesNo IsHidden
        {
            get { return _isHidden; }
            set
            {
                // IsInit is only read when SetProperty reports a real change, so the builder runs
                // once per actual edit after initialisation.
                if (SetProperty(ref _isHidden, value) && IsInit)
                {
                    // Change database entry
                    OnPropertyChanged(nameof(IsHidden));
                    // OnPropertyChanged runs ChangeSetting, which copies the new value into the
                    // stored project record when the form is valid.
                    new GTModelingProjectBuilder().CreateOne(_tblProject);
                }
            }
        }
        public global::Shared.Enums.ELROTRA.GTYesNo IsLocked
        {
            get { return _isLocked; }
            set
            {
                if (SetProperty(ref _isLocked, value) && IsInit)
                {
                    // Change database entry
                    OnPropertyChanged(nameof(IsLocked));
                    // Same order as IsHidden: notify first, then pass the record to the builder.
                    new GTModelingProjectBuilder().CreateOne(_tblProject);
                }
            }
        }
        /// <summary>
        /// Per-column validation for data binding: returns a translated error text, or null when
        /// the value passes or the column has no rule.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case @"ProjectName":
                        // ProjectName is required; an empty name fails before the database is
                        // asked.
                        if (ProjectName.IsEmpty())
                            return GTLangUtil.GetTranslation(ValidationRequired);

                        App_CED.Database.GTCedDatabase db = new App_CED.Database.GTCedDatabase();
                        
                        // The check is made for the Modeling type and passes Id, so the project's
                        // own current record is given to the lookup along with the name.
                        if (db.CheckProjectName(ProjectName, Dapp.Enum.GTCedType.Modeling, false, Id) == false)
                            return GTLangUtil.GetTranslation("Validation_Prj_Already_Exists");
                        break;

                    case @"ProjectDir":
                        // Directory fields are optional: an empty value is accepted, and only a
                        // non-empty value must be a valid path.
                        if (ProjectDir.IsEmpty())
                            break;

                        if (ProjectDir.IsValidPath() == false)
                            return GTLangUtil.GetTranslation(NoValidPath);
                        break;

                    case @"CorpDir":
                        if (CorpDir.IsEmpty())
                            break;

                        if (CorpDir.IsValidPath() == false)
                            return GTLangUtil.GetTranslation(NoValidPath);
                        break;

                    case @"SiteDir":
                        if (SiteDir.IsEmpty())
                            break;

                        if (SiteDir.IsValidPath() == false)
                            return GTLangUtil.GetTranslation(NoValidPath);
                        break;

                    case @"DisplayName":
                        // Unlike the directory fields, DisplayName may not be empty.
                        if (DisplayName.IsEmpty())
                            return GTLangUtil.GetTranslation(ValidationRequired);
                        break;

                    case @"TsProDir":
                        if (TsProDir.IsEmpty())
                            break;

                        if (TsProDir.IsValidPath() == false)
                            return GTLangUtil.GetTranslation(NoValidPath);
                        break;

                    case @"SolidPowerParts":
                        if (SolidPowerParts.IsEmpty())
                            break;

                        if (SolidPowerParts.IsValidPath() == false)
                            return GTLangUtil.GetTranslation(NoValidPath);
                        break;

                    case @"WmdtDir":
                        if (WmdtDir.IsEmpty())
                            break;

                        if (WmdtDir.IsValidPath() == false)
                            return GTLangUtil.GetTranslation(NoValidPath);
                        break;

                    case @"WmdtDirCustom":
                        if (WmdtDirCustom.IsEmpty())
                            break;

                        if (WmdtDirCustom.IsValidPath() == false)
                            return GTLangUtil.GetTranslation(NoValidPath);
                        break;

                    case @"WgmHome":
                        if (WgmHome.IsEmpty())
                            break;

                        if (WgmHome.IsValidPath() == false)
                            return GTLangUtil.GetTranslation(NoValidPath);
                        break;


                }

                // Columns not listed above, and listed ones that pass, report no error.
                return null;
            }
        }
        public string Lang { get; set; }
        public string LicenseServer { get; set; }
        public global::Shared.Enums.ELROTRA.GTYesNo LicensesGetUsedBy { get; set; }
        public string ProjectDir { get; set; }

        public string ProjectImage
        {
            get
            {
                return _projectImage;
            }
            set
            {
                // Change notification comes first, but the record is only written when the image
                // check below passes.
                if (SetProperty(ref _projectImage, value) && IsInit)
                {
                    // Change database entry
                    OnPropertyChanged(nameof(ProjectImage));

                    // An empty image name skips the file check and goes straight to the write, so
                    // clearing the image is always stored.
                    if(_projectImage.IsEmpty() == false)
                    {
                        // sync server connected?
                        var syncServer = GARDENOR.Shared.DB.GTDataBase.GetInstance().GetSyncServer(1);
                        var folderPath = Utils.GTAppUtil.GetProjectsImageFolder();

                        // The sync server's image folder replaces the local one when server 1
                        // exists, has a path, is active, and the app status does not contain both
                        // Local and Network; for example, a status holding only Local still
                        // selects the server folder.
                        if (syncServer != null &&
                            syncServer.TxtPath != null && 
                            syncServer.Active == global::Shared.Enums.ELROTRA.GTYesNo.Yes &&
                            (!GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.Local) ||
                             !GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.Network)))
                                folderPath = Utils.GTAppUtil.GetProjectsImageFolder(syncServer.TxtPath, true);

                        // The image name is taken as relative to the resolved folder, e.g. a name
                        // "a.png" under folder F becomes F\a.png before the file check.
                        var rootPath = System.IO.Path.GetFullPath(folderPath);
                        var fullPathImage = System.IO.Path.Combine(rootPath, _projectImage);

                        // When the combined path is invalid or no file exists there, the setter
                        // returns; the field and the notification already hold the new name, but
                        // nothing is written.
                        if (!fullPathImage.IsValidPath() || !System.IO.File.Exists(fullPathImage))
                            return;
                    }

                    new GTModelingProjectBuilder().CreateOne(_tblProject);

                }
            }
        }
        public string ProjectName { get; set; }
        public bool ProjectNameFocus
        {
            get
            {
                return _projectNameFocus;
            }
            set
            {
                // Mirror of CommentFocus: while the comment field has focus, this flag cannot
                // change.
                if (!CommentFocus)
                    SetProperty(ref _projectNameFocus, value, nameof(ProjectNameFocus));
            }
        }
        public Dapp.Enum.GTCedVersion Release { get; set; }
        public ObservableCollection<string> SelectableLangs { get; set; }
        public global::Shared.Enums.ELROTRA.GTYesNo ShowLics { get; set; }
        public string SiteDir { get; set; }
        public string SolidPowerParts { get; set; }
        public int SortPos { get; set; }
        public global::Shared.Enums.ELROTRA.GTYesNo SyncBeforeProjectStart { get; set; }
        public ICommand TextBoxButtonCmdWithParameter
        {
            get
            {
                // The command is created on first read and cached, so every binding gets the same
                // instance; CanExecute always returns true.
                if (TxTBoxButtonCmdWithParameter == null)
                    TxTBoxButtonCmdWithParameter = new GARDENOR.Shared.DB.DTO.GTSimpleCommand
                    {
                        CanExecuteDelegate = x => true,
                        ExecuteDelegate = x =>
                        {
                            // A null or non-string parameter does nothing.
                            var dir = x as string;
                            if (dir == null)
                                return;

                            // The parameter is compared with each key in turn; a known key runs
                            // exactly one Change method, and an unknown key runs none.
                            if (dir == @"Image")
                                ChangeImage();

                            if (dir == @"ProjectDir")
                                ChangeProjectFolder();

                            if (dir == @"InstallDir")
                                ChangeInstallDir();

                            if (dir == @"CorpDir")
                                ChangeCorpFolder();

                            if (dir == @"SiteDir")
                                ChangeSiteFolder();

                            if (dir == @"UserDir")
                                ChangeUserFolder();

                            if (dir == @"WorkDir")
                                ChangeWorkDir();

                            if (dir == @"TsProDir")
                                ChangeTsProDir();

                            if (dir == @"SolidPowerParts")
                                 ChangeSolidPowerParts();

                            if (dir == @"WmdtDir")
                                ChangeWmdtDir();

                            if (dir == @"WmdtDirCustom")
                                ChangeWmdtDirCustom();

                            if (dir == @"WgmHome")
                                ChangeWgmHome();

                        }
                    };

                return TxTBoxButtonCmdWithParameter;
            }
        }
        #endregion properties
    }
}
