/*
 * Adds a read-only install path and lookups for the executable, the execution directory and the
 * install directory.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.CreoView
{
    public interface IGTCreoViewDefinition : IGTAutoProjectDefinition
    {
        string InstallPath { get; }

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();
    }
}
