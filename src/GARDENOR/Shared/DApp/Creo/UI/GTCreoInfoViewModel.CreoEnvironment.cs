using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GARDENOR.Core.DApp;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using Quartz;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Contracts;
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using NLog;
using GARDENOR.Core;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DApp.ViewModel;
using static GARDENOR.Core.GTUsingPathsHelper;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        /// <summary>
        /// Starts as NotFilled so the interface can tell "not yet checked" apart from a real Yes or
        /// No.
        /// </summary>
        public GTYesNo IsWildfire5 { get; set; } = GTYesNo.NotFilled;
        public bool ClientIsInstalled { get; set; } = false;
        public GTLicenseContextViewModel GTCLicenseContextViewModel { get; set; }
        public string WorkingDirectory { get; set; }
        public string CreoVersion { get; set; }
        public string MultiPSFARWindchillServer { get; set; }
        public string NetLicProdURL { get; set; }

        public GTGenericConfigViewModel WorkingDirConfig { get; set; } 

        /// <summary>
        /// WeakReference to the creo project. Used to not keep hard reference to the creoproject and enable garbage collection.
        /// WARNING: This prevents the GC from deleting this project automatically when it is not referenced anymore.
        /// So ALWAYS call Dispose manually when you remove the reference to the creoproject.
        /// Either call creoproject.Dispose() or copy the weakreference and create a new creoproject with using.
        /// </summary>
        public WeakReference<GTCreoProject> WeakReferenceCreoProject { get; set; }
        public GTGenericConfigViewModel WindchillUrlConfig { get; set; } 
        public GTGenericConfigViewModel CreoExecutableConfig { get; set; }
        public GTGenericConfigViewModel CreoConfigConfig { get; set; }
        public GTGenericConfigViewModel CreoStandardDirConfig { get; set; }
        public string CreoSystemRegistryLocation { get; set; }
        public string CreoStandardDir { get; set; }
        public GTGenericConfigViewModel Creo64ConfigProEConfig { get; set; }
        public GTGenericConfigViewModel Creo32ConfigProEConfig { get; set; }

        /// <summary>
        /// Holds a collection of option lists rather than one flat list, so each inner collection
        /// is notified on its own.
        /// </summary>
        public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> CreoOptions { get; set; }
        public ObservableCollection<JalleMexOptionsInfo> CreoWorkingDirOptions { get; set; }
        public ObservableCollection<JalleMexOptionsInfo> CreoWtOptions { get; set; }
        public string CreoOptionsCurrentWorkingDirectory { get; set; }
        public List<string> CreoWorkingDirOptionsStrings { get; set; }
        public int CreoWorkingDirOptionsIndex { get; set; }
        public string GTCRegistryLocation { get; set; }
        public ObservableCollection<GTPsfKeyUsageDto> PsFKeys { get; set; }

    }
}
