/*
 * Adds a read-only Executable, IllustrateVersion and InstallPath, plus the GetExecFile,
 * GetExecutionDir and GetInstallDir lookups.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.Illustrate
{
    public interface IGTIllustrateDefinition : IGTAutoProjectDefinition
    {
        string Executable { get; }

        string IllustrateVersion { get; }

        string InstallPath { get; }

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();
    }
}
