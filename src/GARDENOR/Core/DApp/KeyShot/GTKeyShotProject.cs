/*
 * Represents a KeyShot project on top of the generic project, tied to the KeyShot app, view model
 * handler and UI creator types. CreateViewModel fills the view model lazily: it takes the app's
 * handler only if the project has none and creates the KeyShot model only once. Projects are
 * grouped under KeyShot by default, and revalidation does nothing for either validation mode.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.KeyShot.UI;
using GARDENOR.Shared.DApp.Project;
using GARDENOR.Shared.DB.DTO;
using PostSharp.Patterns.Model;
using Shared.DApp.Generic;
using Shared.Enums;

namespace GARDENOR.Core.DApp.KeyShot
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTKeyShotProject :
        GTGenericProject<GTCreoProjectDto, GTKeyShotApp, IGTAutoProjectSystemEnvs, GTKeyShotViewModelHandler,
            GTKeyShotUiCreator, GTAutoProjectLicenseContext>
    {
        public GTKeyShotProject(GTKeyShotApp app, GTCreoProjectDto prj, IGTAutoProjectSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
        }

        public override void CreateViewModel(GTKeyShotApp app)
        {
            // The null-coalescing assignments make repeated calls harmless: an existing handler or
            // model is kept and never replaced.
            Model ??= app.ViewModelHandler;
            Model.AppViewModel ??= new GTKeyShotModel(this, app);
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            return JalleMexGrouping.KeyShot;
        }

        public override void ReValidateModel(bool fullValidation)
        {
        }
    }
}
