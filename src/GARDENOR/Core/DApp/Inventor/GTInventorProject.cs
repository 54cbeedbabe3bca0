/*
 * Wraps one Inventor project record for the configurator and wires it to the app's shared view
 * model handler. The constructor does its work in order: it keeps the stored language, applies any
 * per-user language override, picks an image, builds the view model and starts a background log
 * write. The information and customization getters wait until the handler's AppViewModel exists
 * before they build controls. The destination setters write through to both the app and the view
 * model so the two stay in step. In admin mode the customizations, the custom view and the
 * validation steps are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using App_Inventor.DApp.Inventor.Enums;

using Database.Model.Templates.System;

using GARDENOR.Configurator.UI;

using GARDENOR.Shared.Config;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.UI;
using GARDENOR.Shared.DApp.Generic.UI.Admin;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.DApp.Inventor.UI;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Util;
using GARDENOR.ViewModel;

using NLog;

using PostSharp.Patterns.Model;

using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;
using GARDENOR.Configurator.UI.Controls.Projects;


namespace GARDENOR.Core.DApp.Inventor {
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTInventorProject : GTAbstractProject<GTInventorApp,
        IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext> {
        /// <summary>
        /// Holds the language as stored on the project, read before any user override replaces
        /// Prj.Lang, and passed to the info view model.
        /// </summary>
        private readonly string _origLang;

        private UIElement _cui;
        private string _displayName;

        public GTInventorProject(GTInventorApp app, IGTInvProject prj, IGTInvSystemEnvs sysEnv, GTInventorLicenseContext licenseContext)
            : base(app, prj, sysEnv, licenseContext) {
            // Must run before DoCustomizations, which may overwrite Prj.Lang.
            _origLang = prj.Lang.GetStringAttribute();
            Release = app.GetRelease();
            // The language override is applied before CreateViewModel, so the view model is built
            // after Prj.Lang has its final value.
            DoCustomizations();
            DecideImage(app, prj);
            CreateViewModel(app);
            // The task is not awaited, so the constructor returns before the log write finishes.
            _ = LogFileAsync();
        }

        public override string BorrowEndDate { get; set; }

        public bool IsCustomized { get; set; }

        public GTInventorInformation ProjectInfoUi { get; private set; }

        public override string Release { get; set; }

        public override UIElement ConfigArea =>
            CreateNewAdminUi();

        public override UIElement CustomizationUi {
            // Built lazily and cached. In admin mode InitCustomView returns null, so the cache
            // stays empty and each get calls it again.
            get { return _cui ??= InitCustomView(); }
            set => _cui = value;
        }

        public override string DisplayName {
            // Setting null brings back the fallback to the project's stored display name.
            get => _displayName ?? Prj.DisplayName;
            set => _displayName = value;
        }

        public string InvAppOptionsDestination {
            get {
                return App.InvAppOptionsDest;
            }

            // Each target is skipped when it is null, so the setter works before the app or the
            // view model exists.
            set {
                if(App != null) {
                    App.InvAppOptionsDest = value;
                }

                if(Model.AppViewModel != null) {
                    Model.AppViewModel.InvAppOptions = value;
                }
            }
        }

        public string InvCustomDestination {
            get {
                return App.InvCustomDest;
            }

            set {
                if(App != null) {
                    App.InvCustomDest = value;
                }

                if(Model.AppViewModel != null) {
                    Model.AppViewModel.InvCustomization = value;
                }
            }
        }

        public override JalleMexType ProjectType => JalleMexType.Inventor;

        public override void CreateViewModel(GTInventorApp app) {
            // ??= keeps an existing handler and AppViewModel, so repeated calls from
            // DoStarterValidations or ReValidateSelectables only refresh TagList.
            Model ??= app.ViewModelHandler;
            Model.TagList = TagList;
            Model.AppViewModel ??= new GTInventorInfoViewModel(this, _origLang);
        }

        public void DoStarterValidations(GTInventorApp app, IGTInvProject prj) {
            CreateViewModel(app);
        }

        public void DoValidate(GTInventorApp app) {
            try {
                // In admin mode nothing is checked and the project is simply marked valid.
                if(!GTGlobals.AppStatus.Contains(GTAppStates.Admin)) {
                    ErrorObject = null;
                    HasErrors = false;
                    app.SetError(null);
                    // Only GTValidationException thrown by OnValidate or Calc is caught here. Any
                    // other exception leaves this method.
                    app.OnValidate(this);
                    Model.AppViewModel.Calc();
                }

                IsValid = true;
            }
            catch(GTValidationException ex) {
                IsValid = false;
                ErrorObject = ex.ErrorObject;
            }
        }

        public override JalleMexGrouping GetDefaultGrouping() { return JalleMexGrouping.Inventor; }

        public override string GetDescription() { return Prj.ProjectName; }

        public override bool GetHidden() { return Prj.IsHidden == GTYesNo.Yes; }

        public override UIElement GetInformationUi() { return WaitForModel(); }

        public override long GetKey() { return Prj.ProjectId; }

        public List<GTInventorLang> GetLangToShow() {
            // When the project's value is null or 2, the system environment's setting is used. Any
            // other value is cast directly to GTYesNo, so 0 becomes (GTYesNo)0.
            return App.GetLangsToShow(Prj.FilterLang is null or 2
                ? SysEnv.FilterLang
                : (GTYesNo)Prj.FilterLang.Value);
        }

        public override bool GetLocked() { return Prj.IsLocked == GTYesNo.Yes; }

        public override string GetName() { return Prj.DisplayName; }

        public override IGTIsSortable GetNewSortableViewModel() { return new GTInventorProjectViewModel(); }

        public override void RefreshCustomGroups() {
            // Clearing first drops groups that the database no longer returns for this project.
            GroupPosHolder.Clear();
            var vals = GTDataBase.GetInstance().GetGroupsForGrouping(Id, ProjectType);
            foreach(var dto in vals) {
                GroupPosHolder.Add(dto.CpgId, dto.Pos);
            }

            // Raises the notification under the name "GroupPos" so that bindings to it re-read the
            // rebuilt holder.
            OnPropertyChanged("GroupPos");
        }

        public override void ReValidateModel(bool fullValidation) { Model.AppViewModel.ReValidateProject(fullValidation); }

        /// <summary>
        /// Does the same as ReValidateModel. Both forward to the info view model.
        /// </summary>
        public override void ReValidateProject(bool fullValidation) { Model.AppViewModel.ReValidateProject(fullValidation); }

        public override void ReValidateSelectables() {
            base.ReValidateSelectables();
            // Ensures the view model exists after the base refresh, then recalculates it.
            CreateViewModel(App);
            Model.AppViewModel.Calc();
        }

        private GTGenericAdminControl CreateNewAdminUi() {
            var admin = new GTGenericAdminControl();
            var prjAdmin = new GTInventorProjectAdminUi(Id);
            admin.AddToContent(prjAdmin);
            // The environment settings control is keyed by the project id and this project's
            // concrete type.
            prjAdmin.SetEnvPresenter(new GTPrjEnvSettingsControl(Prj.ProjectId, GetType()));
            return admin;
        }

        private void DecideImage(GTInventorApp app, IGTInvProject p) {
            // Falls back to the embedded Inventor image when the name is empty or the file is
            // missing from the projects image folder.
            Img = !p.ProjectImage.IsEmpty() && File.Exists(Path.Combine(GTAppUtil.GetProjectsImageFolder(null), p.ProjectImage))
                ? Path.Combine(GTAppUtil.GetProjectsImageFolder(null), p.ProjectImage)
                : "/GARDENOR;component/Resources/Inventor.png";
        }

        private void DoCustomizations() {
            if(GTGlobals.AppStatus.Contains(GTAppStates.Admin)) {
                return;
            }

            var prjCustom = GTGlobals.UserCustomization.GetCustomizations(Prj.ProjectId);
            if(prjCustom.Count == 0) {
                return;
            }

            try {
                // First throws when there is no "invLang" entry or no language whose string
                // attribute matches. The catch then leaves Prj.Lang unchanged and IsCustomized
                // false.
                var customContent = prjCustom.First(x => x.Key is "invLang");
                var langs = Enum.GetValues(typeof(GTInventorLang)).Cast<GTInventorLang>();
                Prj.Lang = langs.First(x => string.Equals(x.GetStringAttribute(), customContent.Value));
                IsCustomized = true;
            }
            catch {
                // Ignored
            }
        }

        private UIElement InitCustomView() {
            if(GTGlobals.AppStatus.Contains(GTAppStates.Admin)) {
                return null;
            }

            // Polls every 10 ms and blocks the calling thread until AppViewModel is set.
            while(Model.AppViewModel == null) {
                Thread.Sleep(10);
            }

            return new GTInventorCustomizationUi(Model.AppViewModel);
        }

        private async Task LogFileAsync() {
            // Task.Run moves the file logging off the thread that constructs the project.
            await Task.Run(() =>
                JalleMexLogger.GetInstance().LogProjectToFile(Prj.ProjectId, JalleMexType.Inventor, Prj.ProjectName));
        }

        private GTInventorInformation WaitForModel() {
            // Synchron
            while(Model.AppViewModel == null) {
                Thread.Sleep(10);
            }

            // Add-ins are resolved before the information control is built. Each call builds a new
            // control and replaces ProjectInfoUi.
            Model.AppViewModel.ResolveAddIns();

            ProjectInfoUi = new GTInventorInformation(Model.AppViewModel);
            return ProjectInfoUi;
        }
    }
}
