/*
 * Turns the global application status set into a readable sync-mode label. The checks run in a
 * fixed order and the first state found wins.
 */
using Shared.AppStatus;
using System;

namespace GARDENOR.Shared.Util
{
    public static class GTSnycModeUtil
    {
        public static string GetSyncMode()
        {
            // For example, a status holding both Local and SyncEnabled yields "local"; a status
            // holding none of the five states yields "unknown".
            if (GTGlobals.AppStatus.Contains(GTAppStates.Local))
                return "local";
            else if (GTGlobals.AppStatus.Contains(GTAppStates.Network))
                return "network";
            else if (GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled))
                return "sync enabled";
            else if (GTGlobals.AppStatus.Contains(GTAppStates.SyncDisabled))
                return "sync disabled";
            else if (GTGlobals.AppStatus.Contains(GTAppStates.SyncPaused))
                return "sync paused";
            else
                return "unknown";
        }
    }
}
