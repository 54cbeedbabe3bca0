/*
 * Gives the partial view model private pass-through properties over its backing fields, so the
 * rest of the class can reach header and footer text, file and template paths, per-document
 * configurations, option collections, the selected index and the SolidWorks version. Each getter
 * returns its field and each setter stores the value unchanged, with no null check or change
 * notification.
 */
using App_SolidWorks.DApp.SolidWorks.Enums;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;

namespace GARDENOR.Shared.DApp.SolidWorks.UI {
    public partial class GTSolidWorksInfoViewModel : GTGenericInfoViewModel, IDisposable {
        private string HeaderText { get => headerText; set => headerText = value; }

        /// <summary>
        /// Backed by displayName, so writing FooterText also changes every use of displayName.
        /// </summary>
        private string FooterText { get => displayName; set => displayName = value; }

        private string FilePath { get => filePath; set => filePath = value; }

        private GTGenericConfigViewModel PartConfig { get => partConfig; set => partConfig = value; }

        private GTGenericConfigViewModel AssemblyConfig { get => assemblyConfig; set => assemblyConfig = value; }

        /// <summary>
        /// A weak reference does not keep the project alive; callers must use TryGetTarget and
        /// handle a collected project.
        /// </summary>
        private WeakReference<GTSolidWorksProject> ProjectReference { get => projectReference; set => projectReference = value; }

        private GTGenericConfigViewModel DrawingConfig { get => drawingConfig; set => drawingConfig = value; }

        /// <summary>
        /// Backed by languageSetting, so reads and writes go to that field.
        /// </summary>
        private string TemplatePath { get => languageSetting; set => languageSetting = value; }

        /// <summary>
        /// Backed by projectSldregModel.
        /// </summary>
        private GTGenericConfigViewModel SheetConfig { get => projectSldregModel; set => projectSldregModel = value; }

        /// <summary>
        /// Each inner collection is one group of options.
        /// </summary>
        private ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> OptionGroups { get => optionGroups; set => optionGroups = value; }

        private ObservableCollection<JalleMexOptionsInfo> ProjectOptions { get => primaryOptions; set => primaryOptions = value; }

        private ObservableCollection<JalleMexOptionsInfo> DefaultOptions { get => defaultOptions; set => defaultOptions = value; }

        /// <summary>
        /// Backed by currentIndex; no range check, so any int, including negative values, is
        /// stored.
        /// </summary>
        private int SelectedIndex2 { get => currentIndex; set => currentIndex = value; }

        private GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> ConfigurationsByName { get => configByName; set => configByName = value; }

        private GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> ConfigurationsByAlias { get => configByAlias; set => configByAlias = value; }

        private GTGenericConfigViewModel ExportConfig { get => exportConfig; set => exportConfig = value; }

        private GTGenericConfigViewModel ImportConfig { get => importConfig; set => importConfig = value; }

        private GTSolidWorksVersion SolidWorksVersion { get => solidWorksVersion; set => solidWorksVersion = value; }
    }
}
