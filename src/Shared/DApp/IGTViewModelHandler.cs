using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.ViewModel;
using Shared.DApp.Generic;

namespace Shared.DApp
{
    /// <summary>
    /// Handles view models of DApps.
    /// </summary>
    public interface IGTViewModelHandler
    {
        /// <summary>
        /// Registers a config file with the project's view models under a given type and returns
        /// its info model.
        /// </summary>
        JalleMexOptionsInfo AddToConfigViewModel(IGTGenericProject prj, GTConfigProType type, string file,
            JalleMexOptionsCustomizationContext customizationContext);

        /// <summary>
        /// Will clear all cached view models.
        /// </summary>
        void ClearViewModels();

        /// <summary>
        /// Returns a info model to an config file by comparing the given one with all models found.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="fileInfo"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        JalleMexOptionsInfo FindInfoModel(string file, FileInfo fileInfo, GTConfigProType type);

        IGTAppViewModel GetAppViewModel();

        JalleMexOptionsInfo GetCproViewModelForConfigFile(GTConfigProType type, string file);

        /// <summary>
        /// Each inner list is one page of selectable objects.
        /// </summary>
        List<List<object>> GetSelectionPages();

        /// <summary>
        /// Keyed by string; the dictionary is observable, so the UI can bind to it.
        /// </summary>
        GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> GetUnitViewModel(GTConfigProType type);

        GTGenericConfigViewModel GetViewModel(GTConfigProType type);

        /// <summary>
        /// Call this after the underlying data changes so selectable entries are checked again.
        /// </summary>
        void ReValidateSelectables();
    }
}
