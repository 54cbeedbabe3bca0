/*
 * Has the same members as the KeyShot definition except the LiveLink ports, and adds a read-only
 * InstallDir property next to the GetInstallDir method.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.KeyVR
{
    public interface IGTKeyVrDefinition : IGTAutoProjectDefinition
    {
        string BinFolder { get; }

        string BinName { get; }

        string CurrentVersion { get; }

        string InstallDir { get; }

        string Release { get; }

        string ResourceFolder { get; }

        string Resources { get; }

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();
    }
}
