/*
 * Wraps a Geomagic Design X app and its project DTO as a generic project. The view model is built
 * lazily: the app's handler becomes the model, and the view model is created once. The default
 * grouping is DesignX, and revalidation does nothing in either mode.
 */
using Database.Model;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.GeomagicDesignX.UI;
using GARDENOR.Shared.DApp.Project;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Util;
using Newtonsoft.Json;
using PostSharp.Patterns.Model;
using Shared;
using Shared.Const;
using Shared.DB.DTO;
using Shared.Enums;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using System.Windows;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.GeomagicDesignX
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTGeomagicDesignXProject : GTGenericProject<GTCreoProjectDto, GTGeomagicDesignXApp, IGTAutoProjectSystemEnvs, GTGeomagicDesignXViewModelHandler, GTGeomagicDesignXUiCreator, GTAutoProjectLicenseContext>
    {
        public GTGeomagicDesignXProject(GTGeomagicDesignXApp app, GTCreoProjectDto prj, IGTAutoProjectSystemEnvs sysEnv, GTAutoProjectLicenseContext licenseContext) : base(app, prj, sysEnv, licenseContext)
        {
        }

        public override void CreateViewModel(GTGeomagicDesignXApp app)
        {
            // Existing values are kept, so repeated calls neither replace the model nor rebuild
            // its view model.
            if (Model == null) Model = app.ViewModelHandler;
            if (Model.AppViewModel == null) Model.AppViewModel = new GTGeomagicDesignXViewModel(this, app);
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            return JalleMexGrouping.DesignX;
        }

        public override void ReValidateModel(bool fullValidation)
        {
            
        }
    }
}
