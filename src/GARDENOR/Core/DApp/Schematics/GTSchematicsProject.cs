/*
 * Project type that passes the schematics app, a creo-project DTO, system envs and a license
 * context to the generic base. CreateViewModel fills the view model lazily, reusing the app's
 * handler and creating the app view model once. GetDefaultGrouping places the project in the
 * Schematics grouping.
 */
using GARDENOR.Shared.DApp.Project;
using GARDENOR.Shared.DApp.Schematics.UI;
using GARDENOR.Shared.DB.DTO;
using Database.Model.Templates.System;
using PostSharp.Patterns.Model;
using Shared.DB.DTO;
using Shared.DApp;
using AutoProjectApp.DApp;
using MahApps.Metro.IconPacks;
using Shared.Enums;

namespace GARDENOR.Core.DApp.Schematics
{
    /// <summary>
    ///     The auto project for Creo Schematics.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTSchematicsProject : GTGenericProject<GTCreoProjectDto, GTSchematicsApp, IGTAutoProjectSystemEnvs,
        GTSchematicsViewModelHandler, GTSchematicsUiCreator, GTAutoProjectLicenseContext>
    {
        public GTSchematicsProject(GTSchematicsApp app, GTCreoProjectDto prj, IGTAutoProjectSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
        }

        #region Public Methods & Operators

        /// <summary>
        /// Both steps are guarded by ??, so repeated calls keep the first handler and the first
        /// GTSchematicsModel; the inner assignment sets the property and the outer one writes back
        /// the same value.
        /// </summary>
        public override void CreateViewModel(GTSchematicsApp app)
        {
            // ReSharper disable once RedundantAssignment
            Model = Model ?? (Model = app.ViewModelHandler);
            Model.AppViewModel = Model.AppViewModel ?? (Model.AppViewModel = new GTSchematicsModel(this, app));
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            return JalleMexGrouping.Schematics;
        }

        public override void ReValidateModel(bool fullValidation)
        {
        }

        #endregion
    }
}
