/*
 * Holds the state of a SolidWorks info view model: project references, language collections,
 * add-on and configuration view models, and string and option settings. Most members are
 * auto-properties or pass-through properties over private fields with no logic of their own. The
 * one computed value, OrigLang, caches a language read from the project behind Prj.
 */
using App_SolidWorks.DApp.SolidWorks.Enums;
using App_SolidWorks.Shared.Addon.Generic.Item;
using App_SolidWorks.Shared.Addon.Generic.View;
using GARDENOR.Clt.Addons.Generic.Item;
using GARDENOR.Clt.Newt;
using GARDENOR.Core.DApp.Generic.File;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Core.DApp.SolidWorks.Enums;
using GARDENOR.DApp.SolidWorks.UI;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;
using GARDENOR.Shared.DApp.Generic.Enums;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;

namespace GARDENOR.Shared.DApp.SolidWorks.UI {
    public partial class GTSolidWorksInfoViewModel : GTGenericInfoViewModel, IDisposable {
        /// <summary>
        /// The project is held weakly, so it can be collected while this view model lives; readers
        /// must check GetTarget before use.
        /// </summary>
        public WeakReference<GTSolidWorksProject> Prj { get; private set; }

        public ObservableCollection<GTSolidWorksLang> InstalledLang { get; set; }
        private string defaultConfig;
        /// <summary>
        /// Computed once and cached: the first read converts the project's EData.Lang to a string.
        /// If the project is gone, the result is null and the next read tries again. After a value
        /// is cached, later language changes in the project are not seen.
        /// </summary>
        public string OrigLang => defaultConfig ?? (defaultConfig = Prj.GetTarget()?.EData.Lang.ToString());

        private bool hasLoadedProject;
        /// <summary>
        /// The value is stored in hasLoadedProject and returned unchanged.
        /// </summary>
        public bool IsPDMOverridden { get {
                return hasLoadedProject;
            } set {
                hasLoadedProject = value;
            }
        }

        private string defaultConfigDestinationPath;
        public string VCVariables { get {
                return defaultConfigDestinationPath;
            } set {
                defaultConfigDestinationPath = value;
            }
        }

        private JalleMexOptionsInfo addInOptions;
        public JalleMexOptionsInfo PrjActiveEDrawingOptions { get {
                return addInOptions;
            } set {
                addInOptions = value;
            }
        }
        public GTSolidWorksLicViewModel LicenseViewModel { get; private set; }

        public string Name { get; set; }
        /// <summary>
        /// Only this class can change the value; outside code can read it but not set it.
        /// </summary>
        public string LicServers { get => dataDir; private set => dataDir = value; }
        private string dataDir;

        public string GeneralAutoLoadCustomMacroName { get => defaultConfigLengthText; set => defaultConfigLengthText = value; }
        private string defaultConfigLengthText;

        public ObservableCollection<GTAddOnViewModel> Addons { get => addInNameList; set => addInNameList = value; }
        private ObservableCollection<GTAddOnViewModel> addInNameList;

        /// <summary>
        /// This is a separate weak reference from Prj, and the field is readonly, so it can only be
        /// assigned in a constructor or initializer.
        /// </summary>
        public WeakReference<GTSolidWorksProject> ThisPrj => projectReference;
        private readonly WeakReference<GTSolidWorksProject> projectReference;

        private string installDirectoryPath;

        /// <summary>
        /// This is a different collection from InstalledLang; setting one does not change the
        /// other.
        /// </summary>
        public ObservableCollection<GTSolidWorksLang> AvailableLangToImportDocAs {
            get {
                return installedLanguages;
            }
            set {
                installedLanguages = value;
            }
        }
        private ObservableCollection<GTSolidWorksLang> installedLanguages;

        public GTGenericConfigViewModel PdmSldregViewModel { get => configViewModel; private set => configViewModel = value; }
        private GTGenericConfigViewModel configViewModel;
        public GTGenericConfigViewModel PrivateSldregViewModel { get; private set; }

        public string AdditionalSpvPath => filePath;
        private readonly string filePath;

        private GTGenericConfigViewModel partConfig;

        private GTGenericConfigViewModel assemblyConfig;

        public GTGenericConfigViewModel PrjPdmSldregViewModel { get; private set; }

        /// <summary>
        /// Starts with a new view model whose type is UNIT, so it is not null unless a caller
        /// assigns null.
        /// </summary>
        public GTGenericConfigViewModel UnitSldregViewModel { get; set; } = new GTGenericConfigViewModel() { SldregType = GTSldRegType.UNIT };
    }
}
