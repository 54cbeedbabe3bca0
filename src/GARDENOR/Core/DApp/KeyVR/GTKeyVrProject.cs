/*
 * Defines the KeyVR project type that ties a KeyVR app, a Creo project DTO, the system
 * environments and a license context to the generic project base. It lazily creates its view model
 * through the app's handler and places itself in the KeyShot grouping. Model revalidation is a
 * no-op. PostSharp property-change notification is applied, excluding explicitly declared
 * properties.
 */
using Database.Model.Templates.System;
using Shared.DApp.Generic;
using Shared.Enums;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.KeyVR.UI;
using GARDENOR.Shared.DApp.Project;
using GARDENOR.Shared.DB.DTO;
using PostSharp.Patterns.Model;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.KeyVR {
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTKeyVrProject : GTGenericProject<GTCreoProjectDto, GTKeyVrApp, IGTAutoProjectSystemEnvs, GTKeyVrViewModelHandler, GTKeyVrUiCreator, GTAutoProjectLicenseContext> {
        public GTKeyVrProject(GTKeyVrApp app, GTCreoProjectDto prj, IGTAutoProjectSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
        }


        #region Implementation of IJalleMex

        /// <summary>
        /// Both assignments use ??=, so repeated calls keep the existing handler and view model. A
        /// project whose Model is already set ignores the app's handler.
        /// </summary>
        public override void CreateViewModel(GTKeyVrApp app) {
            Model ??= app.ViewModelHandler;

            Model.AppViewModel ??= new GTKeyVrModel(this, app);
        }

        public override JalleMexGrouping GetDefaultGrouping() {
            return JalleMexGrouping.KeyShot;
        }

        public override void ReValidateModel(bool fullValidation) {
        }

        #endregion Implementation of IJalleMex
    }
}
