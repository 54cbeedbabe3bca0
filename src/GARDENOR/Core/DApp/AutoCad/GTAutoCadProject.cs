/*
 * Represents one AutoCAD-family project for the generic project framework. The constructor picks
 * the project's image and starts a background write of the project to the log file. On first use,
 * CreateViewModel takes the app's view model handler and creates an AutoCAD view model.
 * GetDefaultGrouping maps the app id to a grouping. The admin area is rebuilt on every read of
 * ConfigArea.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using App_AutoCad.DApp.AutoCad.Enums;
using AutoProjectApp.DApp;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Configurator.UI;
using GARDENOR.Shared.DApp.AutoCad.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.UI.Admin;
using GARDENOR.Shared.DApp.Project;
using GARDENOR.Shared.Logging;
using GARDENOR.ViewModel;
using NLog;
using PostSharp.Patterns.Model;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Extensions;
using Shared.Util;
using GARDENOR.Configurator.UI.Controls.Projects;

namespace GARDENOR.Core.DApp.AutoCad
{


    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTAutoCadProject : GTGenericProject<IGTAcadProject, GTAutoCadApp, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoCadUiCreator, GTAutoProjectLicenseContext>
    {
        public GTAutoCadProject(GTAutoCadApp app, IGTAcadProject prj, IGTAcadSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
            // Runs before anything reads Img, so the project has an image as soon as it is
            // constructed.
            DecideImage(app, prj);
            // The task is discarded, so the constructor returns without waiting for the log write
            // to finish.
            _ = LogFileAsync();
        }

        /// <summary>
        /// A new admin control is built on every access, not cached.
        /// </summary>
        public override UIElement ConfigArea => CreateNewAdminUi();

        public override JalleMexType ProjectType => JalleMexType.AutoCad;

        public override void CreateViewModel(GTAutoCadApp app)
        {
            // ??= keeps an existing Model and only takes the app's handler on the first call.
            Model ??= app.ViewModelHandler;

            // The view model is created once, but Calc runs again on every call.
            Model.AppViewModel ??= new GTAutoCadModel(this);
            Model.AppViewModel.Calc();
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            switch (App.AppDefinition.AppId)
            {
                case GTAutoCadAppId.AutoCad:
                    return JalleMexGrouping.AutoCad;
                case GTAutoCadAppId.Architecture:
                    return JalleMexGrouping.AutoCadArchitecture;
                case GTAutoCadAppId.Mechanical:
                    return JalleMexGrouping.AutoCadMechanical;
                case GTAutoCadAppId.AutoCadLt:
                    return JalleMexGrouping.AutoCadLt;
                default:
                    // Any app id without a case here throws, with the id's text as the argument
                    // name.
                    throw new ArgumentOutOfRangeException(App.AppDefinition.AppId.ToString());

            }
        }

        public override IGTIsSortable GetNewSortableViewModel()
        {
            return new GTAutoCadProjectViewModel();
        }

        public override void ReValidateModel(bool fullValidation)
        {
            // nothing to validate here  
        }


        private GTGenericAdminControl CreateNewAdminUi()
        {
            var cont = new GTGenericAdminControl();

            // The admin presenter is keyed by project Id, and the env settings control by project
            // id and this runtime type.
            var pres = new GTAutoCadProjectAdminUi(Id);
            cont.AddToContent(pres);
            pres.SetEnvPresenter(new GTPrjEnvSettingsControl(Prj.ProjectId, GetType()));

            return cont;
        }

        private void DecideImage(GTAutoCadApp app, IGTAcadProject p)
        {
            // A custom image is used only when its name is non-empty and the file exists in the
            // projects image folder. Otherwise the image is a packaged resource built as
            // "AutoCad_" plus the app type attribute plus ".png".
            Img = !p.ProjectImage.IsEmpty() &&
                  File.Exists(Path.Combine(GTAppUtil.GetProjectsImageFolder(), p.ProjectImage))
                ? Path.Combine(GTAppUtil.GetProjectsImageFolder(), p.ProjectImage)
                : @"/GARDENOR;component/Resources/AutoCad_" + GTEnumHelperUtil.GetApplicationTypeAttribute(app.AppDefinition.AppId) + ".png";
        }
        

        private async Task LogFileAsync()
        {
            // Task.Run moves the file logging off the calling thread.
            await Task.Run(() => JalleMexLogger.GetInstance().LogProjectToFile(Prj.ProjectId, JalleMexType.AutoCad, Prj.ProjectName));
        }
    }
}
