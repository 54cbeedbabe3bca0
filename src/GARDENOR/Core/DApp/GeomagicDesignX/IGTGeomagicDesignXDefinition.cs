/*
 * Adds a read-only GeomagicDesignXVersion and InstallPath, plus lookups for the executable, the
 * execution directory and the install directory.
 */
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.GeomagicDesignX
{
    public interface IGTGeomagicDesignXDefinition : IGTAutoProjectDefinition
    {
        string GeomagicDesignXVersion { get; }
        string InstallPath { get; }

        string GetExecFile();

        string GetExecutionDir();

        string GetInstallDir();
    }
}
