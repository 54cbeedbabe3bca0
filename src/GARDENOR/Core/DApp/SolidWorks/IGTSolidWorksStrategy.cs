/*
 * Declares what a SolidWorks strategy supplies: definitions read from the registry, versions as
 * comparable long values, install and execution paths, and the full and installed language lists
 * as GTSolidWorksLang values. It is bound through SetDefinition or SetByPath, and ApplyLangValues
 * takes no arguments.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.SolidWorks
{
    public interface IGTSolidWorksStrategy
    {
        void ApplyLangValues();

        long ConvertToComparableVersion(string version);

        List<App_SolidWorks.DApp.SolidWorks.Enums.GTSolidWorksLang> GetAllLangs();

        long GetComparableVersion();

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();

        List<App_SolidWorks.DApp.SolidWorks.Enums.GTSolidWorksLang> GetInstalledLangs();

        string GetRelease();

        string GetVersion();

        IEnumerable<IGTAppDefinition> ReadRegistry();

        void SetByPath(string path);

        void SetDefinition(GTGenericSolidWorksAppDefinition d);
    }
}
