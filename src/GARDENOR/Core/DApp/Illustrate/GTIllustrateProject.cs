/*
 * Represents an Illustrate project created from an Illustrate app, a project DTO, system
 * environments and a license context. Its view model handler and app view model are created only
 * when missing, the default grouping is Illustrate, and revalidation does nothing.
 */
using PostSharp.Patterns.Model;
using Shared.Enums;
using Shared.Messages;
using Database.Model.Templates.System;
using Shared.DB.DTO;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Illustrate.UI;
using GARDENOR.Shared.DApp.Project;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.Illustrate {
    /// <summary>
    /// This class represents an (external creo) illustrate project.
    /// All Projects are created by Builders, see <see cref="Builder.GTIllustrateProjectBuilder"/>.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTIllustrateProject : GTGenericProject<GTCreoProjectDto, GTIllustrateApp, IGTAutoProjectSystemEnvs,GTIllustrateViewModelHandler, GTIllustrateUiCreator, GTAutoProjectLicenseContext> {
        public GTIllustrateProject(GTIllustrateApp app, GTCreoProjectDto prj, IGTAutoProjectSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
        }

        public override void CreateViewModel(GTIllustrateApp app) {
            // The handler and the view model are each created only if missing, so calling this
            // again keeps the existing objects.
            if (Model == null) {
                Model = new GTIllustrateViewModelHandler();
            }

            if (Model.AppViewModel == null) {
                // The view model gets this project and the given app, so it is bound to both.
                Model.AppViewModel = new GTIllustrateViewModel(this, app);
            }
        }
        public override JalleMexGrouping GetDefaultGrouping() {
            return JalleMexGrouping.Illustrate;
        }

        /// <summary>
        /// The method does nothing whether fullValidation is true or false.
        /// </summary>
        public override void ReValidateModel(bool fullValidation) { }
    }
}
