/*
 * Wraps one CoCreate modeling project record as a project entry, passing its app, record, system
 * environment and license context to the shared project base. The constructor runs a fixed
 * sequence: copy the id and release, apply the user's language customization, pick the tile image,
 * attach the view model, then validate. The admin, information and customization views are all
 * built from that view model when requested. The customization view is cached after first use,
 * while the admin area is rebuilt on every read. Group positions are reloaded from the database,
 * keyed by project id and project type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using GARDENOR.Configurator.UI;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.UI.Admin;
using GARDENOR.Shared.DB;
using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Extensions;
using Shared.Util;
using GARDENOR.Configurator.UI.Controls.Projects;

namespace GARDENOR.Core.DApp.CoCreate
{
    using PostSharp.Patterns.Model;

    /// <summary>
    /// Data structure that functions as a MetaData container
    /// and provides additional information about CoCreate modeling projects / modeling databases.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTModelingProject : GTAbstractProject<GTModelingApp, GTTblCedProjectDTO, Database.Model.Templates.System.IGTCedSystemEnvs, GTModelingViewModelHandler, GTCedLicenseContext>
    {
        private UIElement _cui;
        private string _displayName;
        public override string BorrowEndDate { get; set; }

        public GTModelingProject(GTModelingApp app, GTTblCedProjectDTO prj, Database.Model.Templates.System.IGTCedSystemEnvs sysEnv, GTCedLicenseContext licenseContext)
            : base(app, prj, sysEnv, licenseContext)
        {
            // Id is set first because later members such as RefreshCustomGroups and
            // CreateNewAdminUi read Id rather than Prj.Id.
            Id = prj.Id;
            Release = app.GetRelease();
            // Runs before CreateViewModel, so Prj.Lang already holds any user override when the
            // view model is built and calculated.
            DoCustomizations();
            DecideImage(app, prj);
            CreateViewModel(app);
            ValidateOnBuild();
        }

        /// <summary>
        /// Each read builds a fresh admin control; nothing is cached, unlike CustomizationUi.
        /// </summary>
        public override UIElement ConfigArea { get => CreateNewAdminUi(); }

        public override UIElement CustomizationUi
        {
            // A null result, as in admin mode, is not cached, so InitCustomView runs again on the
            // next read.
            get => _cui ?? (_cui = InitCustomView());
            set => _cui = value;
        }

        public override string DisplayName
        {
            // Assigning null restores the fallback to the record's display name.
            get => _displayName ?? Prj.DisplayName;
            set => _displayName = value;
        }

        public bool IsCustomized { get; set; }

        public override JalleMexType ProjectType => JalleMexType.Modeling;

        public override string Release { get; set; }

        public override void CreateViewModel(GTModelingApp app)
        {
            // Reuses the app's handler and creates the view model only once, but Calc runs on
            // every call.
            Model ??= app.ViewModelHandler;
            Model.AppViewModel ??= new GTModelingViewModel(this, app);
            Model.AppViewModel.Calc();
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            return JalleMexGrouping.DirectModeling;
        }

        public override string GetDescription()
        {
            return Prj.Name;
        }

        public override bool GetHidden()
        {
            return false;
        }

        public override UIElement GetInformationUi()
        {
            return new GTModelingInformation(Model.AppViewModel);
        }

        public override long GetKey()
        {
            return Prj.Id;
        }

        public List<string> GetLangToShow(string corpDir, string siteDir)
        {
            return App.GetLangsToShow(SysEnv.FilterLang, corpDir,  siteDir);
        }

        public override bool GetLocked()
        {
            return false;
        }

        public override string GetName()
        {
            return Prj.DisplayName;
        }

        public override IGTIsSortable GetNewSortableViewModel()
        {
            return new GTModelingProjectViewModel();
        }

        /// <summary>
        /// Rebuild the list of groups
        /// </summary>
        public override void RefreshCustomGroups()
        {
            // Cleared first so groups no longer returned by the database drop out, then listeners
            // are notified through "GroupPos".
            GroupPosHolder.Clear();
            var lGroups = GTDataBase.GetInstance().GetGroupsForGrouping(Id, ProjectType);

            foreach (var lItem in lGroups)
            {
                GroupPosHolder.Add(lItem.CpgId, lItem.Pos);
            }

            OnPropertyChanged("GroupPos");
        }

        public override void ReValidateModel(bool fullValidation)
        {

        }

        private GTGenericAdminControl CreateNewAdminUi()
        {
            var prjAdmin = new GTGenericAdminControl();
            var prjAdminControl = new GTModelingProjectAdminUi(Id);
            prjAdmin.AddToContent(prjAdminControl);
            // The environment settings are keyed by the record id and this object's runtime type.
            prjAdminControl.SetEnvPresenter(new GTPrjEnvSettingsControl(this.Prj.Id, this.GetType()));
            return prjAdmin;
        }

        private void DecideImage(GTModelingApp app, GTTblCedProjectDTO p)
        {
            // The stored image is used only when its name is non-empty and the file exists in the
            // project image folder; for example, a missing "a.png" falls back to the packaged
            // resource.
            Img = !p.ProjectImage.IsEmpty() && File.Exists(Path.Combine(GTAppUtil.GetProjectsImageFolder(), p.ProjectImage)) ? Path.Combine(GTAppUtil.GetProjectsImageFolder(), p.ProjectImage) : "/GARDENOR;component/Resources/SolidDesigner.png";
        }

        /// <summary>
        /// Applies the user's modeling language customization to the project,
        /// unless the application runs in admin mode.
        /// </summary>
        private void DoCustomizations()
        {
            // In admin mode Prj.Lang is left as stored and IsCustomized stays false.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
            {
            }
            else
            {
                var customizations = GTGlobals.UserCustomization.GetCustomizations(Prj.Id);
                if (customizations.Count > 0)
                {
                    try
                    {
                        // First throws when no entry has this key; the empty catch then leaves the
                        // language unchanged and IsCustomized false.
                        var cusLang = customizations.First((GTTblProjectCustom x) => x.Key == "cedModelingLang");
                        Prj.Lang = cusLang.Value;
                        IsCustomized = true;
                    }
                    catch { }
                    
                }
            }
        }

        private UIElement InitCustomView()
        {
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
            {
                return null;
            }
            
            // Blocks the calling thread, polling every 10 ms until a view model is assigned.
            while (Model.AppViewModel == null)
            {
                Thread.Sleep(10);
            }
            
            var miniCui = new GTModelingCustomizationUi(Model.AppViewModel);
            return miniCui;
        }
    }
}
