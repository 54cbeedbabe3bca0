using System;
using System.Diagnostics;
using Database.Model.Templates.System;
using NLog;
using Shared.Enums.ELROTRA;
using Shared.Extensions;

namespace GARDENOR.Shared
{
    /// <summary>
    /// Maps the network drives of the standard system environment: the tools drive (StoolsLw to
    /// StoolsLwPath) and the user drive (UserLw to UserServer), each when its mapping is switched
    /// on, kept after logoff when its persistence is.
    /// </summary>
    public static class GTConnectStoolsLw
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static void ConnectStoolsLw()
        {
            var env = GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>();
            if (env?.StoolsLwMapping == GTYesNo.Yes)
                MapDrive(env.StoolsLw, env.StoolsLwPath, env.PersistentStoolsLws == GTYesNo.Yes);
        }

        public static void ConnectUserLw()
        {
            var env = GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>();
            if (env?.UserLwMapping == GTYesNo.Yes)
                MapDrive(env.UserLw, env.UserServer, env.PersistentUserLws == GTYesNo.Yes);
        }

        /// <summary>
        /// "net use" the drive; a failure is logged and the start goes on.
        /// </summary>
        private static void MapDrive(string drive, string path, bool persistent)
        {
            if (drive.IsEmpty() || path.IsEmpty()) return;

            var letter = drive.TrimEnd('\\').TrimEnd(':') + ":";
            try
            {
                using var process = Process.Start(new ProcessStartInfo("net",
                    $"use {letter} \"{Environment.ExpandEnvironmentVariables(path)}\" /persistent:{(persistent ? "yes" : "no")}")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
                process?.WaitForExit(30000);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Drive {0} could not be mapped to {1}", letter, path);
            }
        }
    }
}
