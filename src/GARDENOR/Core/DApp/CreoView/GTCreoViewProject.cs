/*
 * Implements the Creo View project. It creates its view model lazily from the app's handler and
 * uses the CreoView grouping. Revalidation does nothing.
 */
using Database.Model.Templates.System;
using PostSharp.Patterns.Model;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;
using GARDENOR.Shared.DApp.CreoView.UI;
using AutoProjectApp.DApp;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Project;

namespace GARDENOR.Core.DApp.CreoView {
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTCreoViewProject : GTGenericProject<GTCreoProjectDto, GTCreoViewApp, IGTAutoProjectSystemEnvs, GTCreoViewViewModelHandler, GTCreoViewUiCreator, GTAutoProjectLicenseContext> {
        public GTCreoViewProject(GTCreoViewApp app, GTCreoProjectDto prj, IGTAutoProjectSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
        }

        public override void CreateViewModel(GTCreoViewApp app) {
            // The existing handler is kept if one is already set. Otherwise the app's handler is
            // shared.
            Model ??= app.ViewModelHandler;
            // The view model is created once, so repeated calls keep the same instance.
            Model.AppViewModel ??= new GTCreoViewViewModel(this, app);
        }

        public override JalleMexGrouping GetDefaultGrouping() {
            return JalleMexGrouping.CreoView;
        }

        /// <summary>
        /// Revalidation does nothing, whatever the value of fullValidation.
        /// </summary>
        public override void ReValidateModel(bool fullValidation) {
        }
    }
}
