using AutoMapper;
using GARDENOR.Clients;
using GARDENOR.ClientServer.Shared.API.GTFileApiHandler;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Core.DApp.Creo.Config;
using GARDENOR.ServiceModel.Service.FileApiService;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.NonPersist;
using GARDENOR.ViewModel;
using LanguageContext = GARDENOR.Clients.LanguageContext;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Extensibility;
using PostSharp.Patterns.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Core.DApp;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel.Interface;
using GARDENOR.ViewModel.Mdm;
using GARDENOR.Core.DApp.Utils;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// ViewModel for the Creo configuration Info class to hold the relevant configuration and license information of a project.  
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCreoInfoViewModel : GARDENOR.Shared.DApp.Generic.ViewModel.GTGenericInfoViewModel, IDisposable
    {
        /// <summary>
        /// Gets or Sets the Name of the Creo installation
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets a weakRef of the project the CreoInfo is linked to.
        /// </summary>
        public WeakReference<GTCreoProject> Prj { get; }

        /// <summary>
        /// Gets the original language of the project.
        /// </summary>
        public string OrigLang { get; }

        /// <summary>
        /// Stores the original project start key on load.
        /// </summary>
        public string OrigProeStartKey { get; set; }

        /// <summary>
        /// Stores the currently selected startkey on select call.
        /// </summary>
        public string CurrentStartKey { get; set; }

        /// <summary>
        /// Gets or Sets the Path of the Alternative CreoCategory_Config.
        /// </summary>
        public string AltPath { get; set; }

        /// <summary>
        /// Gets the parsed features from the supplied project start key.
        /// </summary>
        public List<string> Features { get; set; }

        /// <summary>
        /// Holds the configuration of a project startkey.
        /// </summary>
        public GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GlobalCproViewModel { get; private set; }

        /// <summary>
        /// Holds the csup configuration of a project startkey.
        /// </summary>
        public GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel GlobalCsupViewModel { get; private set; }

        /// <summary>
        /// Stores the overall license information for an application or project.
        /// </summary>
        public GTLicenseContextViewModel LicenseViewModel { get; set; }

        /// <summary>
        /// Stores the private CreoCategory_Config.
        /// </summary>
        public GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel PrivateCproViewModel { get; private set; }

        /// <summary>
        /// Stores the startkey search config for an expert or a user.
        /// </summary>
        public GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel PrjSearchModeCproViewModel { get; private set; }

        /// <summary>
        /// Stores the support search config for an expert or a user.
        /// </summary>
        public GARDENOR.Shared.DApp.ViewModel.GTGenericConfigViewModel PrjSearchModeCsupViewModel { get; private set; }

        /// <summary>
        /// Stores the license servers this license is on.
        /// </summary>
        public string LicServers { get; private set; }
    }
}
