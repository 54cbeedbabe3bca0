/*
 * Contract a per-release Inventor strategy fulfils: version and release strings, comparable
 * version numbers, install, execution and executable paths, and installed or available languages.
 * ReadRegistry yields app definitions, and SetDefinition and SetByPath take a definition or a path
 * to work from.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.Inventor
{
    public interface IGTInventorStrategy
    {
        void ApplyLangValues();

        long ConvertToComparableVersion(string version);

        List<App_Inventor.DApp.Inventor.Enums.GTInventorLang> GetAllLangs();

        long GetComparableVersion();

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();

        List<App_Inventor.DApp.Inventor.Enums.GTInventorLang> GetInstalledLangs();

        /// <summary>
        /// Path of the read-only executable, which goes with the GARDENOR_USE_INVENTOR_READONLY
        /// variable.
        /// </summary>
        string GetReadOnlyExecFile();

        string GetRegistryVersion();

        string GetRelease();

        string GetVersion();

        IEnumerable<IGTAppDefinition> ReadRegistry();

        void SetByPath(string path);

        void SetDefinition(GTGenericInventorAppDefinition d);
    }
}
