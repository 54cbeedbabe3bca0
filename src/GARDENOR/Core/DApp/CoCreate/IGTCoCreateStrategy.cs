/*
 * Declares what a CoCreate strategy supplies: definitions read from the registry, versions as
 * comparable long values, install and execution paths, and language lists as plain strings.
 * ApplyLangValues receives a corp directory and a site directory.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CoCreate
{
    public interface IGTCoCreateStrategy
    {
        void ApplyLangValues(string corpDir, string siteDir);

        long ConvertToComparableVersion(string version);

        List<string> GetAllLangs();

        long GetComparableVersion();

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();

        List<string> GetInstalledLangs();

        string GetRelease();

        string GetVersion();

        IEnumerable<IGTAppDefinition> ReadRegistry();

        void SetDefinition(IGTCoCreateDefinition d);
    }
}
