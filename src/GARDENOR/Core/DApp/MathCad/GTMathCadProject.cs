/*
 * Project type for MathCad. It reuses the app's view-model handler and attaches a MathCad model to
 * it on first use. It groups under JalleMexGrouping.MathCad and does nothing on revalidation.
 */
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp.MathCad.UI;
using Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Project;
using Shared.Enums;
using AutoProjectApp.DApp;
using Database.Model.Templates.System;


namespace GARDENOR.Core.DApp.MathCad
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTMathCadProject : GTGenericProject<GTCreoProjectDto, GTMathCadApp, IGTAutoProjectSystemEnvs, GTMathCadViewModelHandler, GTMathCadUiCreator, GTAutoProjectLicenseContext>
    {
        public GTMathCadProject(GTMathCadApp app, GTCreoProjectDto prj, IGTAutoProjectSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
        }

        public override void CreateViewModel(GTMathCadApp app)
        {
            // The ??= assignments keep an existing handler and model, so calling this again does
            // not replace the view model.
            Model ??= app.ViewModelHandler;
            Model.AppViewModel ??= new GTMathCadModel(this, app);
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            return JalleMexGrouping.MathCad;
        }

        /// <summary>
        /// Empty, so revalidation does nothing for MathCad projects whatever fullValidation is.
        /// </summary>
        public override void ReValidateModel(bool fullValidation)
        {
        }
    }
}
