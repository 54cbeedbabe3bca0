/*
 * Loads one modeling project record from the database into view-model properties, copies edits
 * back into that record and stores it. FetchData clears IsInit while it copies fields in, so the
 * ChangeSetting and Save handlers ignore the changes raised during loading. Once IsInit is true,
 * each change is validated and, if valid, every property is copied into the shared _tblProject
 * record, which Save then writes out. Folder and image pickers are reached through
 * DispatchPathChange, which maps a string parameter to one picker. FetchData must succeed before
 * any edit can reach the record.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using GARDENOR.Core;
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;
using GARDENOR.Shared.DApp.Generic;
using Shared.Messages;
using Shared.Messages.Impl;
using GARDENOR.Shared.ViewModel;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;
using PostSharp.Patterns.Model;
using App_CED.DApp.CoCreate.Enum;
using App_CED.Database;
using Database.Model.Templates.System;
using Newtonsoft.Json.Linq;
using Path = System.IO.Path;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    public partial class GTModelingProjectViewModel:
        GTAbstractProjectViewModel<GTCedProjectToolTipViewModel>,
        IGTIsSortable
    {

        /// <summary>
        /// These settings are filled from the record in FetchData and written back in
        /// ChangeSetting; the directory ones are also checked by Validate when non-empty.
        /// </summary>
        public string TimeoutLicenseServer { get; set; }
        public string TsProDir { get; set; }
        public GTCedPdm UsePdm { get; set; }
        public GTYesNo UseProjectGroups { get; set; }
        public string UserDir { get; set; }
        public GTYesNo UseTsPro { get; set; }
        public string WgmHome { get; set; }
        public string WmdtDir { get; set; }
        public string WmdtDirCustom { get; set; }
        public string WmdtProfile { get; set; }
        public string WorkDir { get; set; }

        public void FetchData(long id)
        {
            // IsInit is cleared first so that the assignments below do not trigger write-back or
            // saving through the ChangeSetting and Save guards.
            IsInit = false;
            _tblProject = new GTCedDatabase().GetProjectById(id);
            // When no project has this id, IsInit stays false and _tblProject is null, so later
            // edits are neither copied nor saved and the null record is never dereferenced;
            // properties keep whatever they held before.
            if (_tblProject == null) return;
            ToolTips.SetProject(_tblProject);

            Id = _tblProject.Id;
            ProjectName = _tblProject.Name;
            DisplayName = _tblProject.DisplayName;
            WorkDir = _tblProject.WorkDir;
            Comment = _tblProject.Comment;
            Release = _tblProject.Version;
            InstallDir = _tblProject.InstallDir;
            UseProjectGroups = _tblProject.UseGroups;
            IsLocked = _tblProject.Locked;
            IsHidden = _tblProject.Hidden;
            SortPos = _tblProject.SortPos;
            ProjectImage = _tblProject.ProjectImage;
            SyncBeforeProjectStart = _tblProject.SyncBeforeProjectStart;
            ProjectDir = _tblProject.ProjectDir;
            UserDir = _tblProject.UserDir;
            Lang = _tblProject.Lang;
            CorpDir = _tblProject.CorpDir;
            SiteDir = _tblProject.SiteDir;
            LicenseServer = _tblProject.LicServer;
            ShowLics = _tblProject.ShowLics;
            LicensesGetUsedBy = _tblProject.GetUsedBy;
            TimeoutLicenseServer = _tblProject.TimeoutLicServer;
            UseTsPro = _tblProject.UseTsPro;
            TsProDir = _tblProject.TsProDir;
            SolidPowerParts = _tblProject.SolidPowerParts;
            UsePdm = _tblProject.UsePdm;
            WmdtProfile = _tblProject.WmdtProfile;
            WmdtDir = _tblProject.WmdtDir;
            WmdtDirCustom = _tblProject.WmdtDirCustom;
            WgmHome = _tblProject.WgmHome;

            GlobalValues = new GTCedDatabase().GetSystemEnv(1);
            // The language list is rebuilt as a new collection on every load rather than updated
            // in place.
            var selectableLanguages = _tblProject.GetSelectableLangs();
            SelectableLangs = 
                new ObservableCollection<string>( selectableLanguages );
            InitToolTips(false);

            // Set only after all fields and tool tips are in place, which is what enables
            // ChangeSetting and Save.
            IsInit = true;
        }

        protected override void ChangeSetting(string propertyName)
        {
            if (!IsInit) return;
            // Validate assigns IsValid itself, so changes to that property are skipped to keep
            // them from starting another validation pass.
            if (propertyName == "IsValid") return;
            // On invalid input nothing is copied, so the record keeps the last valid values of
            // every field, not just the one being edited.
            if (!Validate()) return;

            // The whole record is rewritten from the properties on each change, whichever property
            // actually changed.
            _tblProject.Name = ProjectName;
            _tblProject.WorkDir = WorkDir;
            _tblProject.DisplayName = DisplayName;
            _tblProject.Comment = Comment;
            _tblProject.Version = Release;
            _tblProject.UseGroups = UseProjectGroups;
            _tblProject.Locked = IsLocked;
            _tblProject.Hidden = IsHidden;
            _tblProject.ProjectImage = ProjectImage;
            _tblProject.InstallDir = InstallDir;
            _tblProject.SortPos = SortPos;
            _tblProject.SyncBeforeProjectStart = SyncBeforeProjectStart;
            _tblProject.ProjectDir = ProjectDir;
            _tblProject.UserDir = UserDir;
            _tblProject.Lang = Lang;
            _tblProject.LicServer = LicenseServer;
            _tblProject.ShowLics = ShowLics;
            _tblProject.GetUsedBy = LicensesGetUsedBy;
            _tblProject.TimeoutLicServer = TimeoutLicenseServer;
            _tblProject.CorpDir = CorpDir;
            _tblProject.SiteDir = SiteDir;
            _tblProject.UseTsPro = UseTsPro;
            _tblProject.TsProDir = TsProDir;
            _tblProject.SolidPowerParts = SolidPowerParts;
            _tblProject.UsePdm = UsePdm;
            _tblProject.WmdtProfile = WmdtProfile;
            _tblProject.WmdtDir = WmdtDir;
            _tblProject.WmdtDirCustom = WmdtDirCustom;
            _tblProject.WgmHome = WgmHome;
        }

        protected override void Save(object sender, PropertyChangedEventArgs e)
        {
            // Runs on every property change once loaded, even when validation failed; in that case
            // it stores the record's last valid state.
            if (IsInit) new GTCedDatabase().SaveProject(_tblProject);
        }


        #region Commands

        /// <summary>
        /// A folder chosen inside the apps folder is stored by its last segment only, other folders
        /// by full path; for example, with an apps folder of C:\apps, picking C:\apps\corp1 stores
        /// corp1, while D:\corp1 is stored as is.
        /// </summary>
        private void ChangeCorpFolder()
        {
            var corpDir = GTAppUtil.GetAppsFolder("elements_direct");
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(corpDir, false);
            if (newDir == null) return;

            // The prefix test is a plain case-sensitive string comparison, and GetFileName keeps
            // only the final segment, so C:\apps\a\b becomes b.
            CorpDir = newDir.StartsWith(corpDir) ? 
                System.IO.Path.GetFileName(newDir) : newDir;
        }

        private void ChangeImage()
        {
            var dir = GTGenericProjectAdminViewModel.OpenFileDialogForImg();
            // An empty dialog result, such as a cancelled dialog, keeps the current image.
            ProjectImage = dir.IsEmpty() ? ProjectImage : dir;
        }
        
        private void ChangeInstallDir()
        {
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(InstallDir, false);
            if (newDir != null) InstallDir = newDir;
        }
        
        private void ChangeProjectFolder()
        {
            // This is the only picker here that passes true as the second dialog argument and
            // always starts from the projects folder.
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(GTAppUtil.GetProjectsFolder("elements_direct"), true);
            if (newDir != null) ProjectDir = newDir;
        }

        private void ChangeSiteFolder()
        {
            // Despite its name, the variable holds the data folder; site folders under it are
            // shortened to their last segment just as CorpDir is.
            var corpDir = GTAppUtil.GetDataFolder("elements_direct");
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(corpDir, false);
            if (newDir == null) return;

            SiteDir = newDir.StartsWith(corpDir) ? System.IO.Path.GetFileName(newDir) : newDir;
        }

        private void ChangeSolidPowerParts()
        {
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(SolidPowerParts ??
                                 GTAppUtil.GetDataFolder("elements_direct"), false);
            if (newDir != null) SolidPowerParts = newDir;
        }

        private void ChangeTsProDir()
        {
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(TsProDir ??
                                 GTAppUtil.GetDataFolder("elements_direct"), false);
            if (newDir != null) TsProDir = newDir;
        }
        
        private void ChangeUserFolder()
        {
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(UserDir ?? 
                                 Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (newDir != null) UserDir = newDir;
        }

        private void ChangeWgmHome()
        {
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(WgmHome ??
                                 Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (newDir != null) WgmHome = newDir;
        }

        private void ChangeWmdtDir()
        {
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(WmdtDir ??
                                 GTAppUtil.GetDataFolder("elements_direct"), false);
            if (newDir != null) WmdtDir = newDir;
        }

        private void ChangeWmdtDirCustom()
        {
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(WmdtDirCustom ??
                                 GTAppUtil.GetDataFolder("elements_direct"), false);
            if (newDir != null) WmdtDirCustom = newDir;
        }

        private void ChangeWorkDir()
        {
            var newDir = GTGenericProjectAdminViewModel.
                OpenFolderDialog(WorkDir ??
                                 Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (newDir != null) WorkDir = newDir;
        }

        private void UpdateProjectInRegistry()
        {
            // The registry entry is updated only when the service is registered, but the
            // sort-changed message is sent in either case.
            var projectRegistry = Ioc.Default.GetService<JalleMexRegistry>();
            if(projectRegistry != null) {
                // Only the display name and description are mirrored into the registry entry found
                // by this project's Id.
                var pro = projectRegistry.GetById(this.Id, JalleMexType.Modeling);
                pro.DisplayName = DisplayName;
                pro.Description = Comment;
            }
            GTMessenger.Send<GTSortChangedMessage>();
        }

        #endregion


        /// <summary>
        /// Every check runs without stopping early, and any failure leaves IsValid false; the
        /// result is both stored in IsValid and returned.
        /// </summary>
        private bool Validate()
        {
            IsValid = true;
            if (ProjectName.IsEmpty()) IsValid = false;
            // Queries the database on each validation; the project's own Id is passed along with
            // the name.
            if( !new GTCedDatabase().CheckProjectName(ProjectName,GTCedType.Modeling, false, Id))
                IsValid = false;
            // Path fields may be empty; only non-empty values must form a valid path.
            if (!ProjectDir.IsEmpty() && !ProjectDir.IsValidPath()) IsValid = false;
            if (!TsProDir.IsEmpty() && !TsProDir.IsValidPath()) IsValid = false;
            if (!SolidPowerParts.IsEmpty() && !SolidPowerParts.IsValidPath()) IsValid = false;
            if (!WmdtDir.IsEmpty() && !WmdtDir.IsValidPath()) IsValid = false;
            if (!WmdtDirCustom.IsEmpty() && !WmdtDirCustom.IsValidPath()) IsValid = false;
            if (!WgmHome.IsEmpty() && !WgmHome.IsValidPath()) IsValid = false;
            if (!UserDir.IsEmpty() && !UserDir.IsValidPath()) IsValid = false;
            if (!InstallDir.IsEmpty() && !InstallDir.IsValidPath()) IsValid = false;
            if (!WorkDir.IsEmpty() && !WorkDir.IsValidPath()) IsValid = false;
            if (!CorpDir.IsEmpty() && !CorpDir.IsValidPath()) IsValid = false;
            if (!SiteDir.IsEmpty() && !SiteDir.IsValidPath()) IsValid = false;
            // DisplayName, like ProjectName, is required, so clearing either blocks all
            // write-back.
            if (DisplayName.IsEmpty()) IsValid = false;
            return IsValid;
        }

        [GTExecuteOnCommand("Parameter")]
        private void DispatchPathChange(object x)
        {
            // Non-string parameters are ignored, and strings matching none of the names below do
            // nothing; matches are exact and case-sensitive.
            if (!(x is string parameter)) return;
            if (parameter == "Image") ChangeImage();
            if (parameter == "ProjectDir") ChangeProjectFolder();
            if (parameter == "InstallDir") ChangeInstallDir();
            if (parameter == "CorpDir") ChangeCorpFolder();
            if (parameter == "SiteDir") ChangeSiteFolder();
            if (parameter == "UserDir") ChangeUserFolder();
            if (parameter == "WorkDir") ChangeWorkDir();
            if (parameter == "TsProDir") ChangeTsProDir();
            if (parameter == "SolidPowerParts") ChangeSolidPowerParts();
            if (parameter == "WmdtDir") ChangeWmdtDir();
            if (parameter == "WmdtDirCustom") ChangeWmdtDirCustom();
            if (parameter == "WgmHome") ChangeWgmHome();
        }
    }
}
