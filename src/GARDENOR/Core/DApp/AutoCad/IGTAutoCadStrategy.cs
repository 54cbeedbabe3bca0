/*
 * Declares what an AutoCAD strategy supplies: definitions read from the registry, versions as
 * comparable long values, a start string, the release and paths. It is bound through SetDefinition
 * or SetByPath.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.AutoCad
{
    public interface IGTAutoCadStrategy
    {
        long ConvertToComparableVersion(string version);

        string GetAutoCadStartString();

        long GetComparableVersion();

        string GetExecFile();

        string GetExecutionDir();

        string GetRelease();

        IEnumerable<IGTAppDefinition> ReadRegistry();

        void SetByPath(string path);

        void SetDefinition(GTGenericAutoCadAppDefinition d);
    }
}
