/*
 * Adds read-only KeyShot settings, and even LiveLinkPort and LiveLinkMaxPort come as strings
 * rather than numbers, so a caller must parse them; it also adds directory lookups.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.KeyShot
{
    public interface IGTKeyShotDefinition : IGTAutoProjectDefinition
    {
        string BinFolder { get; }

        string BinName { get; }

        string CurrentVersion { get; }

        string LiveLinkMaxPort { get; }

        string LiveLinkPort { get; }

        string Release { get; }

        string ResourceFolder { get; }

        string Resources { get; }

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();
    }
}
