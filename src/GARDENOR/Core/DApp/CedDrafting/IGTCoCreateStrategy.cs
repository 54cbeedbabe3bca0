/*
 * Declares the registry reading, comparable version, path, release and version lookups of a
 * Drafting strategy, which SetDefinition binds to one definition.
 */
using System.Collections.Generic;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CedDrafting
{
    public interface IGTCoCreateStrategy
    {
        long ConvertToComparableVersion(string version);

        long GetComparableVersion();

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();

        string GetRelease();

        string GetVersion();

        IEnumerable<IGTAppDefinition> ReadRegistry();

        void SetDefinition(IGTCoCreateDefinition d);
    }
}
