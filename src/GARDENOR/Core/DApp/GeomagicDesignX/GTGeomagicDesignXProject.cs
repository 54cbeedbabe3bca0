using Database.Model;
using Database.Model.Company;
using Database.Model.Part;
using Database.Model.Templates.Project;
using Database.Model.Templates.System;
using Database.Model.Tools;
using Database.Util;
using GARDENOR.Core.Controls.Const;
using GARDENOR.Shared.Common.FileSystem;
using GARDENOR.Shared.Controls.Const;
using GARDENOR.Shared.DApp.Creo.Const;
using GARDENOR.Shared.DApp.Creo.Testers;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.Generic.ViewModel.Actions;
using GARDENOR.Shared.DApp.GeomagicDesignX.UI;
using GARDENOR.Shared.DApp.Project;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Resources;
using GARDENOR.Shared.Util;
using Newtonsoft.Json;
using PostSharp.Patterns.Model;
using Shared;
using Shared.Const;
using Shared.DApp.Generic.Actions;
using Shared.DB.Const;
using Shared.DB.DTO;
using Shared.DB.DTO.Helper;
using Shared.Enums;
using Shared.Extensions;
using Shared.Generic.Communication.TLV;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using System.Windows;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.GeomagicDesignX
{
    /// <summary>
    /// Explicit properties are excluded from automatic change notification.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed class GTGeomagicDesignXProject : GTGenericProject<GTCreoProjectDto, GTGeomagicDesignXApp, IGTAutoProjectSystemEnvs, GTGeomagicDesignXViewModelHandler, GTGeomagicDesignXUiCreator, GTAutoProjectLicenseContext>
    {
        /// <summary>
        /// Both steps only fill in what is still null, so calling this again keeps the existing
        /// handler and view model.
        /// </summary>
        public override void CreateViewModel(GTGeomagicDesignXApp app)
        {
            if (Model == null) Model = app.ViewModelHandler;
            if (Model.AppViewModel == null) Model.AppViewModel = new GTGeomagicDesignXViewModel(this, app);
        }

        public override JalleMexGrouping GetDefaultGrouping()
        {
            return JalleMexGrouping.DesignX;
        }

        /// <summary>
        /// Left empty, so revalidation never changes this project's model, whatever fullValidation
        /// says.
        /// </summary>
        public override void ReValidateModel(bool fullValidation)
        {
            
        }
    }
}
