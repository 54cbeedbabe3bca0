/*
 * Extends IGTAutoProjectDefinition with a settable install path and release, plus lookups for the
 * executable, the execution directory and the install directory.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.AutoCad
{
    public interface IGTAutoCadDefinition : IGTAutoProjectDefinition
    {
        string InstallPath { get; set; }

        string Release { get; set; }

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();
    }
}
