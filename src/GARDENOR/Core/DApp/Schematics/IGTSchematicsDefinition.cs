/*
 * Adds a read-only InstallPath, SchematicsRelease and Shipcode, plus lookups for the executable,
 * the execution directory and the install directory.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.Schematics
{
    public interface IGTSchematicsDefinition : IGTAutoProjectDefinition
    {
        string InstallPath { get; }

        string SchematicsRelease { get; }

        string Shipcode { get; }

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();
    }
}
