/*
 * Wraps a SolidWorks project entity for the launcher. On construction it records the project's
 * original language, applies any per-user language customization, picks an image, attaches the
 * app's view model handler and logs the project in the background. DoValidate clears old errors,
 * lets the app validate, checks for a borrowed license and recalculates the view model. CalcLic
 * keeps the "no free license" warning (error "8") in step between this instance and the project
 * the view model points to. Two UI getters block their caller, polling every 10 ms until the
 * handler's AppViewModel has been set.
 */
using System.Windows;
using Shared.Enums;
using Shared.Extensions;
using PostSharp.Patterns.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using App_SolidWorks.DApp.SolidWorks.Enums;
using Database.Model;
using Database.Model.Templates.System;
using GARDENOR.DApp.SolidWorks.License.events;
using GARDENOR.Shared;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.SolidWorks;
using GARDENOR.Shared.DApp.SolidWorks.UI;
using GARDENOR.Shared.DB;
using Shared.DB.Model;
using GARDENOR.Shared.Logging;
using GARDENOR.ViewModel;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Messages.Impl;
using System.Threading.Tasks;
using Database.Model.System;
using GARDENOR.Configurator.UI;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.DApp.Generic.UI.Admin;
using GARDENOR.Shared.Lics;
using GARDENOR.Shared.Util;
using Shared.DB.DTO;
using Shared.i18n;
using Shared.Util;
using GTErrorObject = Shared.DApp.GTErrorObject;
using System.IO;
using Shared.AppStatus;
using Shared.Enums.ELROTRA;
using GARDENOR.Configurator.UI.Controls.Projects;

namespace GARDENOR.Core.DApp.SolidWorks
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTSolidWorksProject : GTAbstractProject<GTSolidWorksApp, IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext>
    {
        /// <summary>
        /// Holds the language as it was before DoCustomizations could overwrite Prj.Lang. The view
        /// model is built with this value.
        /// </summary>
        private readonly string _origLang;
        private UIElement _cui;
        private string _displayName;

        public GTSolidWorksProject(GTSolidWorksApp app, IGTSwxProject prj, IGTSwxSystemEnvs sysEnv, GTSolidWorksLicenseContext licenseContext)
            : base(app, prj, sysEnv, licenseContext)
        {
            // Must run before DoCustomizations, which may replace Prj.Lang with the user's
            // customized language.
            _origLang = prj.Lang.GetStringAttribute();
            Release = app.GetRelease();
            // Runs before CreateViewModel, so the view model sees the customized Prj.Lang.
            DoCustomizations();
            DecideImage(app, prj);
            CreateViewModel(app);
            // Logging runs on a worker thread, and the constructor does not wait for it.
            _ = LogFileAsync();
        }

        public override string BorrowEndDate { get; set; }

        /// <summary>
        /// Builds a new admin control on every read, unlike CustomizationUi, which is cached.
        /// </summary>
        public override UIElement ConfigArea
        {
            get
            {
                return CreateNewAdminUi();
            }
        }

        public override UIElement CustomizationUi
        {
            // Created once and then cached. In admin mode InitCustomView returns null, so it is
            // tried again on each read.
            get { return _cui ?? (_cui = InitCustomView()); }
            set
            {
                _cui = value;
            }
        }

        public override string DisplayName
        {
            // Falls back to the entity's display name while no override is set. Setting null
            // restores the fallback.
            get { return _displayName ?? Prj.DisplayName; }
            set { _displayName = value; }
        }

        public bool IsCustomized { get; set; }
        public GTSolidWorksInformation ProjectInfoUi { get; private set; }

        public override JalleMexType ProjectType { get { return JalleMexType.SolidWorks; } }

        public override string Release { get; set; }

        /// <summary>
        /// Runs only for a project that is not borrowed and whose view model still holds a live
        /// project. The warning is written both to that project (sw) and to this instance, which
        /// may be different objects.
        /// </summary>
        public void CalcLic()
        {
            if (Model == null) return;
            if (IsBorrowed == false && Model.AppViewModel.Prj.TryGetTarget(out GTSolidWorksProject sw) == true)
            {
                var viewModel = Model.AppViewModel.LicenseViewModel;
                // The license-count checks below apply only while the SolidWorksFound app state is
                // absent.
                if (!GTGlobals.AppStatus.Contains(GTAppStates.SolidWorksFound))
                {
                    // A warning is raised only if there is no free license, no existing error and
                    // warnings are switched on. Example: FreeLicCount 0, no error and
                    // DisplayWarnings Yes gives error "8" as a warning.
                    if (viewModel.FreeLicCount < 1 && Model != null && sw.ErrorObject == null && sw.SysEnv.StandardSystemEnvs.DisplayWarnings == GTYesNo.Yes)
                    {
                        sw.ErrorObject = new GTErrorObject("8",
                            "No free SolidWorks license available",
                            GTErrorObject.GTSeverity.Warning);
                        sw.HasWarnings = true;
                        HasWarnings = true;
                        ErrorObject = sw.ErrorObject;
                    }
                    else if (viewModel.FreeLicCount >= 1 && sw.ErrorObject != null && sw.ErrorObject.Error == "8" && sw.SysEnv.StandardSystemEnvs.DisplayWarnings == GTYesNo.Yes)
                    {
                        sw.ErrorObject = null;
                        sw.HasWarnings = false;
                        HasWarnings = false;
                        ErrorObject = sw.ErrorObject;
                    }
                    else
                    {
                        // Fallback that clears error "8" whenever the "no license and warnings on"
                        // condition no longer holds. An example is DisplayWarnings turned to No.
                        if (sw.ErrorObject?.ErrorNumber == "8" && !(viewModel.FreeLicCount < 1 && sw.SysEnv.StandardSystemEnvs.DisplayWarnings == GTYesNo.Yes))
                        {
                            sw.ErrorObject = null;
                            ErrorObject = null;
                            sw.HasWarnings = false;
                            HasWarnings = false;
                        }

                    }
                }
                else
                {
                    // When the SolidWorksFound state is present, any license warning is dropped.
                    if (sw.ErrorObject?.ErrorNumber == "8")
                    {
                        sw.ErrorObject = null;
                        ErrorObject = null;
                        sw.HasWarnings = false;
                        HasWarnings = false;
                    }
                }
                // Refreshes the view model and recalculates it so the UI reflects the warning
                // change.
                CreateViewModel(sw.App);
                Model.AppViewModel.Calc();
            }
        }

        public void CheckBorrowing(GTSolidWorksApp app)
        {
            try
            {
                // The license version is parsed as a double and cast to int, so "2.7" is passed as
                // 2. A parse failure lands in the catch and counts as not borrowed.
                double version = double.Parse(App.AppDefinition.LicVersion);
                DateTime? borrowEndDate = GTGlobals.BorrowedLicHolder.GetBorrowEndDate("solidworks", GTLicType.SolidWorks, (int)version);

                IsBorrowed = borrowEndDate.HasValue;
                var value = borrowEndDate?.Date.ToString("d");
                // Formats the end date with the short date pattern "d" into a translated text.
                // With no borrow date it stays empty.
                BorrowEndDate = (value ?? "").IsEmpty() ? "" : GTLangUtil.GetTranslation("Lic_Borrowed_Until", value);
            }
            catch
            {
                IsBorrowed = false;
            }

            // Skipped when the license is borrowed, in admin mode or when no license servers are
            // set. LicServers is split on ';', so "a;b" sends two messages, each with the lmutil
            // path and the FlexNet timeout in milliseconds.
            if (IsBorrowed == false &&
                GTGlobals.AppStatus.Contains(GTAppStates.Admin) == false &&
                !app.LicServers.IsEmpty())
            {
                foreach (string licServer in app.LicServers.Split(';'))
                {
                    IGTSwxSystemEnvs envs = GTGlobals.SystemEnvHandler.GetSysEnv<IGTSwxSystemEnvs>();
                    GTMessenger.Send(new GTAddSwLicContextMessage(licServer, app.GetLmUtilExe(),
                        envs.TimeoutFlexNetServer.AsMilliseconds()));
                }
            }

        }

        /// <summary>
        /// Uses the app's handler if none is set, and updates TagList on every call. AppViewModel
        /// is created only the first time, so later calls do not rebuild it.
        /// </summary>
        public override void CreateViewModel(GTSolidWorksApp app)
        {
            if (Model == null) Model = app.ViewModelHandler;
            Model.TagList = TagList;
            if (Model.AppViewModel == null)
            {
                Model.AppViewModel = new GTSolidWorksInfoViewModel(this, _origLang, Model.AddOnNames);
            }
        }

        public void DoStarterValidations(GTSolidWorksApp app, IGTSwxProject prj)
        {
            CreateViewModel(app);
        }

        /// <summary>
        /// In admin mode the checks are skipped, but the project is still marked valid.
        /// </summary>
        public void DoValidate(GTSolidWorksApp app)
        {
            try
            {
                if (!GTGlobals.AppStatus.Contains(GTAppStates.Admin))
                {
                    // Old errors are cleared first so that a stale error cannot survive a
                    // successful validation.
                    ErrorObject = null;
                    HasErrors = false;
                    app.SetError(null);
                    // May throw GTValidationException, which marks the project invalid with that
                    // error. Other exceptions are not caught here.
                    app.OnValidate(this);
                    // Borrow state is settled before Calc so the recalculation sees it.
                    CheckBorrowing(app);
                    Model.AppViewModel.Calc();
                }
                IsValid = true;
            }
            catch (GTValidationException e)
            {
                IsValid = false;
                ErrorObject = e.ErrorObject;
            }
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            return JalleMexGrouping.SolidWorks;
        }

        public override string GetDescription()
        {
            return Prj.ProjectName;
        }

        public override bool GetHidden()
        {
            return Prj.IsHidden == GTYesNo.Yes;
        }

        public override UIElement GetInformationUi()
        {
            return WaitForModel();
        }

        /// <returns>the project key from the project entity</returns>
        public override long GetKey()
        {
            return Prj.ProjectId;
        }

        /// <summary>
        /// A project FilterLang of null or 2 defers to the system environment's setting. Any other
        /// value is cast to GTYesNo.
        /// </summary>
        public List<GTSolidWorksLang> GetLangToShow()
        {
            return App.GetLangsToShow(
                (Prj.FilterLang == null || Prj.FilterLang == 2)
                    ? SysEnv.FilterLang
                    : (GTYesNo)Prj.FilterLang);
        }

        public override bool GetLocked()
        {
            return Prj.IsLocked == GTYesNo.Yes;
        }
        public override string GetName()
        {
            return Prj.DisplayName;
        }
        public override IGTIsSortable GetNewSortableViewModel()
        {
            return new GTSolidWorksProjectViewModel();
        }

        public void LicMightChanged()
        {
            CalcLic();
        }

        public override void RefreshCustomGroups()
        {
            // Rebuilds the group-to-position map from the database for this project's id and type,
            // then notifies "GroupPos" listeners.
            GroupPosHolder.Clear();
            List<GTCustomProjectGroupAssocEntity> customProjectGroupAssocEntries = GTDataBase.GetInstance().GetGroupsForGrouping(Id, ProjectType);
            foreach (GTCustomProjectGroupAssocEntity entity in customProjectGroupAssocEntries)
            {
                GroupPosHolder.Add(entity.CpgId, entity.Pos);
            }
            OnPropertyChanged("GroupPos");
        }

        public override void ReValidateModel(bool fullValidation)
        {
            // Does the same as ReValidateProject; both forward to the view model.
            Model.AppViewModel.ReValidateProject(fullValidation);
        }

        public override void ReValidateProject(bool fullValidation)
        {
            Model.AppViewModel.ReValidateProject(fullValidation);
        }

        public override void ReValidateSelectables()
        {
            // The base class is refreshed first, then the view model is made sure to exist and is
            // recalculated.
            base.ReValidateSelectables();
            CreateViewModel(App);
            Model.AppViewModel.Calc();
        }

        /// <returns>the admin area</returns>
        private GTGenericAdminControl CreateNewAdminUi()
        {
            GTGenericAdminControl swProjectAdminUi = new GTGenericAdminControl();
            GTSolidWorksProjectAdminUi ui = new GTSolidWorksProjectAdminUi(Id);
            swProjectAdminUi.AddToContent(ui);
            ui.SetEnvPresenter(new GTPrjEnvSettingsControl(Prj.ProjectId, GetType()));
            return swProjectAdminUi;
        }

        private void DecideImage(GTSolidWorksApp app, IGTSwxProject p)
        {
            // A custom image is used only if its name is set and the file exists in the projects
            // image folder. Otherwise the packaged SolidWorks resource is used.
            Img = (!p.ProjectImage.IsEmpty() && File.Exists(Path.Combine(GTAppUtil.GetProjectsImageFolder(), p.ProjectImage)))
                ? Path.Combine(GTAppUtil.GetProjectsImageFolder(), p.ProjectImage)
                : "/GARDENOR;component/Resources/SolidWorks.png";
        }

        private void DoCustomizations()
        {
            // Customizations are ignored in admin mode.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin)) return;
            var customizations = GTGlobals.UserCustomization.GetCustomizations(Prj.ProjectId);

            if (customizations.Count == 0) return;
            try
            {
                // First throws if there is no "swLang" entry or no enum value matches its text.
                // The empty catch then leaves Prj.Lang and IsCustomized unchanged.
                GTTblProjectCustom customContent = customizations.First(x => x.Key == "swLang");
                IEnumerable<GTSolidWorksLang> langs =
                                (IEnumerable<GTSolidWorksLang>)Enum.GetValues(typeof(GTSolidWorksLang));
                Prj.Lang =
                  langs.First(
                    x =>
                      string.Equals(x.GetStringAttribute(),
                        customContent.Value));
                IsCustomized = true;
            }
            catch
            {
            }
        }

        private UIElement InitCustomView()
        {
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin)) return null;
            //Wait for AppViewModel is available
            while (Model.AppViewModel == null)
            {
                // Blocks the calling thread with no timeout until another path sets AppViewModel.
                System.Threading.Thread.Sleep(10);
            }
            return new GTSolidWorksCustomizationUi(Model.AppViewModel);
        }

        private async Task LogFileAsync()
        {
            await Task.Run(() =>
              JalleMexLogger.GetInstance().LogProjectToFile(Prj.ProjectId, JalleMexType.SolidWorks, Prj.ProjectName));
        }

        private GTSolidWorksInformation WaitForModel()
        {
            while (Model.AppViewModel == null)
            {
                System.Threading.Thread.Sleep(10);
            }
            // Add-in names are resolved before the information view is built. Each call creates a
            // new view and stores it in ProjectInfoUi.
            Model.AppViewModel.ResolveAddInNames();
            return ProjectInfoUi = new GTSolidWorksInformation(Model.AppViewModel);
        }
    }
}
