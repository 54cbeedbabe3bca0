using NLog;
using System;
using System.IO;

namespace GARDENOR.Shared.Util
{
    /// <summary>
    /// helper functions for squeezing multiple stagings into one system (admin-user or debug-release)
    /// </summary>
    static class GTStageUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Platform-independent way to find the AppFolder for the given staging ('release', 'debug', 'starter', 'configurator')
        /// </summary>
        /// <param name="appendModeFolder"> 
        /// Append the mode folder so Starter and Configurator do not unintentionally share their user.config 
        /// (some users of the stages were not aware that both share the same user.config files leading to undesired behaviour)
        /// </param>
        /// <returns></returns>
        internal static string GetUserAppFolderWithStage(bool appendModeFolder = false)
        {
            // Either value may be null. Both get fallbacks so a path can always be built.
            string appData = global::Shared.Util.GTAppUtil.GetAppData();
            string appSystem = global::Shared.Util.GTAppUtil.GetAppSystem();

            // Little extra fallback functionality (this should not happen in most cases, but can be possible in unexpected scenarios like working through RDP)
            if (appData == null)
            {
                appData = global::Shared.Util.GTAppUtil.GetUserHome();
                Logger.Warn("Can not detect APPDATA folder, falling back to UserHome {0}", appData);
            }

            if (appSystem == null)
            {
                // Without an environment name, every stage shares the "unknown" folder.
                appSystem = "unknown";
                Logger.Warn("Can not detect environment name fall back to unknown");
            }

            // Without the mode folder, Starter and Configurator share one stage folder and its
            // user.config.
            if (!appendModeFolder)
            {
                // Example: C:\Users\gast\AppData\Roaming\GALRORA\GENIUS_TOOLS\GARDENOR\debug
                string AppFolder = Path.Combine(new string[] { appData, "GALRORA", "GENIUS_TOOLS", "GARDENOR", appSystem });
                // The folder is created on demand, so the returned path always exists when the
                // method returns.
                if (global::Shared.Util.GTFileUtil.DirectoryExists(AppFolder) == false)
                    Directory.CreateDirectory(AppFolder);
                return AppFolder;
            }
            else
            {
                // Only the Admin state selects Configurator. Every other status maps to Starter.
                string mode = GTGlobals.AppStatus.Contains(global::Shared.AppStatus.GTAppStates.Admin) ? "Configurator" : "Starter";
                // Example: C:\Users\gast\AppData\Roaming\GALRORA\GENIUS_TOOLS\GARDENOR\debug\Configurator
                string AppFolder = Path.Combine(new string[] { appData, "GALRORA", "GENIUS_TOOLS", "GARDENOR", appSystem, mode });
                if (global::Shared.Util.GTFileUtil.DirectoryExists(AppFolder) == false)
                    Directory.CreateDirectory(AppFolder);
                return AppFolder;
            }
        }
    }
}
