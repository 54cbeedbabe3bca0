/*
 * Presents one free-style project record for editing and writes edits back to the database.
 * FetchData loads the record by id into a DTO and copies its fields into the properties, with
 * _isInit held false so that loading triggers no rebuild or save. After loading, ChangeSetting
 * copies every property back into the same DTO and saves it whole. The Hidden, Locked and
 * ProjectImage setters also pass that DTO to a project builder. The name and comment setters
 * refresh the matching registry entry and broadcast a sort-changed message. A single command
 * routes text-box button clicks to the file and folder pickers.
 */
using GARDENOR.Core;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using global::Shared.DApp.Generic;
using global::Shared.DB.Model;
using global::Shared.Enums.ELROTRA;
using global::Shared.Extensions;
using global::Shared.Messages;
using global::Shared.Messages.Impl;
using global::Shared.Util;
using PostSharp.Patterns.Model;
using System;
using System.IO;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core.DApp.FreeStyle;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// The PostSharp aspect injects change notification into the auto-properties; properties with
    /// hand-written accessors are excluded and raise their own notifications.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTFreeStyleProjectViewModel : GTGenericProjectAdminViewModel, IGTIsSortable
    {
        public string CommandArgs
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike Hidden or Locked, this setter refreshes the registry and notifies even when the
        /// value is unchanged or _isInit is false, so loading in FetchData also updates the
        /// registry entry.
        /// </summary>
        public string Comment
        {
            get => _comment;

            set
            {
                SetProperty(ref _comment, value);
                UpdateProjectInRegistry();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CommentFocus and ProjectNameFocus exclude each other: while one is true, any write to
        /// the other, including false, is ignored.
        /// </summary>
        public bool CommentFocus
        {
            get => _commentFocus;

            set
            {
                if (!ProjectNameFocus)
                {
                    SetProperty(ref _commentFocus, value);
                }
            }
        }

        public string DataDir
        {
            get;
            set;
        }

        public string DisplayName
        {
            get => _displayName;

            set
            {
                SetProperty(ref _displayName, value);
                UpdateProjectInRegistry();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Together with the indexer below, this reports no validation error for any column.
        /// </summary>
        public override string Error => String.Empty;

        public string Executable
        {
            get;
            set;
        }

        public string ExtractedImage
        {
            get;
            set;
        }

        public int GroupPos { get; set; }

        /// <summary>
        /// SetProperty returns true only for a real change, so the builder runs only when the value
        /// changes after loading has finished.
        /// </summary>
        public bool Hidden
        {
            get => _hidden;

            set
            {
                if (SetProperty(ref _hidden, value) && _isInit)
                {
                    OnPropertyChanged();

                    var builder = new GTFreeStyleProjectBuilder();

                    builder.CreateOne(_tblFreeStyleDto);
                }
            }
        }

        public long IntId { get; set; }

        public override string this[string columnName] => null;

        public bool Locked
        {
            get => _locked;

            set
            {
                if (SetProperty(ref _locked, value) && _isInit)
                {
                    OnPropertyChanged();

                    var builder = new GTFreeStyleProjectBuilder();

                    builder.CreateOne(_tblFreeStyleDto);
                }
            }
        }

        public string ProjectDir
        {
            get;
            set;
        }

        /// <summary>
        /// A changed, non-empty image name only reaches the builder if the file exists in the
        /// resolved image folder; an empty name goes straight to the builder.
        /// </summary>
        public string ProjectImage
        {
            get => _projectImage;

            set
            {
                if (SetProperty(ref _projectImage, value) && _isInit)
                {
                    OnPropertyChanged();

                    if (!_projectImage.IsEmpty())
                    {
                        var serverDto = GTDataBase.GetInstance().GetSyncServer(1);

                        var imageFolder = GTAppUtil.GetProjectsImageFolder();

                        // The folder from sync server 1 replaces the local one only when that
                        // server exists, has a path and is active, and the app status does not
                        // hold both Local and Network.
                        if (serverDto != null && serverDto.TxtPath != null 
                            && serverDto.Active == GTYesNo.Yes && (!GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.Local) 
                            || !GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.Network)))
                        {
                            imageFolder = GTAppUtil.GetProjectsImageFolder(serverDto.TxtPath, true);
                        }

                        var folder = Path.GetFullPath(imageFolder);
                        var fileToDelete = Path.Combine(folder, _projectImage);

                        // A missing file or invalid path leaves the new name stored and notified
                        // but skips the builder.
                        if (!fileToDelete.IsValidPath() || !File.Exists(fileToDelete))
                        {
                            return;
                        }
                    }

                    var builder = new GTFreeStyleProjectBuilder();

                    builder.CreateOne(_tblFreeStyleDto);
                }
            }
        }

        public string ProjectName
        {
            get => _projectName;

            set
            {
                SetProperty(ref _projectName, value);
                UpdateProjectInRegistry();
                OnPropertyChanged();
            }
        }

        public bool ProjectNameFocus
        {
            get => _projectNameFocus;

            set
            {
                if (!CommentFocus)
                {
                    SetProperty(ref _projectNameFocus, value);
                }
            }
        }

        public int SortPos
        {
            get;
            set;
        }

        /// <summary>
        /// The command is created on first access and cached in TxTBoxButtonCmdWithParameter, so
        /// later reads return the same instance.
        /// </summary>
        public ICommand TextBoxButtonCmdWithParameter
        {
            get
            {
                if (TxTBoxButtonCmdWithParameter != null)
                {
                    return TxTBoxButtonCmdWithParameter;
                }

                ICommand simpleCommand = TxTBoxButtonCmdWithParameter = new GTSimpleCommand
                {
                    CanExecuteDelegate = (x) => true,
                    ExecuteDelegate = SetterAction
                };

                // The command parameter is the property name to edit; a non-string parameter or
                // any name not matched here does nothing.
                void SetterAction(object x)
                {
                    if (!(x is string name))
                    {
                        return;
                    }

                    if (name == "ProjectImage")
                    {
                        ChangeImage();
                    }

                    if (name == "ProjectDir")
                    {
                        ChangeProjectDir();
                    }

                    if (name == "DataDir")
                    {
                        ChangeDataFolder();
                    }

                    if (name == "Executable")
                    {
                        ChangeExecutable();
                    }

                    if (name == "WorkingDir")
                    {
                        ChangeWorkingDir();
                    }
                }

                return simpleCommand;
            }
        }

        public bool UseProjectGroup
        {
            get;
            set;
        }

        public string WorkingDir
        {
            get;
            set;
        }

        /// <summary>
        /// Must run before edits are meant to be saved, since ChangeSetting and the
        /// builder-triggering setters do nothing until _isInit is set at the end.
        /// </summary>
        public void FetchData(long id)
        {
            _isInit = false;
            // _id is set before the property assignments because the Comment, DisplayName and
            // ProjectName setters look up the registry entry by _id.
            _id = id;
            _tblFreeStyleDto = GTDataBase.GetInstance().GetFreeStyleProjectById(id);

            IntId = _tblFreeStyleDto.IntId;
            Comment = _tblFreeStyleDto.Comment;
            DataDir = _tblFreeStyleDto.DataDir;
            CommandArgs = _tblFreeStyleDto.CommandArgs;
            DisplayName = _tblFreeStyleDto.DisplayName;
            Executable = _tblFreeStyleDto.Executable;
            Hidden = _tblFreeStyleDto.Hidden == GTYesNo.Yes;
            Locked = _tblFreeStyleDto.Locked == GTYesNo.Yes;
            ProjectDir = _tblFreeStyleDto.ProjectDir;
            ProjectName = _tblFreeStyleDto.ProjectName;
            SortPos = _tblFreeStyleDto.SortPos;
            UseProjectGroup = _tblFreeStyleDto.UseProjectGroup == GTYesNo.Yes;
            WorkingDir = _tblFreeStyleDto.WorkingDir;
            ProjectImage = _tblFreeStyleDto.CustomImage;

            // Setting this only after every field is copied means the assignments above neither
            // save the DTO nor run the builder.
            _isInit = true;

            // The data directory may be saved as { appfolder }/{ dir }, but should be like { dir };
            if (!DataDir.IsEmpty())
            {
                if (DataDir.StartsWith(GTAppUtil.GetDataFolder("application")))
                {
                    DataDir = Path.GetFileName(DataDir);
                }
            }
        }

        /// <summary>
        /// Writes the whole DTO, not just the named property, so any edit saves all fields; IntId
        /// is never written back, and "IsValid" changes are ignored.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
            if (!_isInit || propertyName == "IsValid")
            {
                return;
            }

            // Backing fields are read for the properties with explicit setters and auto-properties
            // for the rest; either way the values match the current state.
            _tblFreeStyleDto.Comment = _comment;
            _tblFreeStyleDto.DataDir = DataDir;
            _tblFreeStyleDto.DisplayName = _displayName;
            _tblFreeStyleDto.Executable = Executable;
            _tblFreeStyleDto.Hidden = _hidden ? GTYesNo.Yes : GTYesNo.No;
            _tblFreeStyleDto.Locked = _locked ? GTYesNo.Yes : GTYesNo.No;
            _tblFreeStyleDto.ProjectDir = ProjectDir;
            _tblFreeStyleDto.ProjectName = _projectName;
            _tblFreeStyleDto.SortPos = SortPos;
            _tblFreeStyleDto.UseProjectGroup = UseProjectGroup ? GTYesNo.Yes : GTYesNo.No;
            _tblFreeStyleDto.WorkingDir = WorkingDir;
            _tblFreeStyleDto.CustomImage = _projectImage;
            _tblFreeStyleDto.CommandArgs = CommandArgs;

            new GTFreestyleDatabase().SaveProject(_tblFreeStyleDto);
        }

        private void ChangeDataFolder()
        {
            var folder = OpenFolderDialog(GTAppUtil.GetDataFolder("application"), false);

            if (folder == null)
            {
                return;
            }

            // A folder picked inside the application data folder is stored as its last path
            // segment only; any other folder keeps its full path.
            DataDir = folder.StartsWith(GTAppUtil.GetDataFolder("application")) ? Path.GetFileName(folder) : folder;
        }

        private void ChangeExecutable()
        {
            var file = OpenFileDialog(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));

            if (file == null)
            {
                return;
            }

            Executable = file;
        }

        private void ChangeImage()
        {
            var img = OpenFileDialogForImg();

            // An empty result, as when no image is chosen, reassigns the current value, which
            // SetProperty treats as no change.
            ProjectImage = img.IsEmpty() ? ProjectImage : img;
        }

        private void ChangeProjectDir()
        {
            var folder = OpenFolderDialog(GTAppUtil.GetProjectsFolder("application"), true);

            if (folder == null)
            {
                return;
            }

            ProjectDir = folder;
        }

        private void ChangeWorkingDir()
        {
            var file = OpenFolderDialog(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);

            if (file == null)
            {
                return;
            }

            WorkingDir = file;
        }

        /// <summary>
        /// If no registry service is registered, or it has no free-style entry for _id, only the
        /// message below is sent.
        /// </summary>
        private void UpdateProjectInRegistry()
        {
            var registry = Ioc.Default.GetService<JalleMexRegistry>();

            if (registry != null)
            {
                var byId = registry.GetById(_id, JalleMexType.FreeStyle);

                if (byId != null)
                {
                    byId.DisplayName = DisplayName;
                    byId.Description = Comment;
                }
            }

            // Sent on every call, whether or not a registry entry was updated.
            GTMessenger.Send<GTSortChangedMessage>();
        }

        private bool _commentFocus = false;

        private bool _hidden;

        private bool _projectNameFocus = false;
        private bool _locked;

        /// <summary>
        /// Guards the save in ChangeSetting and the builder calls in the Hidden, Locked and
        /// ProjectImage setters; false until FetchData finishes.
        /// </summary>
        private bool _isInit = false;

        private string _comment = null;
        private string _displayName = null;
        private string _projectImage;
        private string _projectName = null;
        /// <summary>
        /// Holds the record loaded by FetchData; ChangeSetting and the builder calls reuse this
        /// same object rather than reloading it.
        /// </summary>
        private GTFreeStyleProjectDto _tblFreeStyleDto;
        private long _id;
    }
}
