using System;
using System.IO;
using Shared;
using Shared.AppStatus;
using Shared.Extensions;
using Shared.Util;

namespace GARDENOR.Shared
{
    /// <summary>
    /// Decides how the program runs: from a network share (Network), locally with a sync server on
    /// the network (SyncMode), or locally with everything on this machine (Local).
    /// </summary>
    public static class GTRunModeHelper
    {
        /// <summary>
        /// An empty path, or one on a local drive, is local; UNC paths, URLs and mapped network
        /// drives are not.
        /// </summary>
        public static bool CheckIsLocal(string path)
        {
            if (path.IsEmpty()) return true;
            if (path.IsUncDrive() || path.IsValidHttpUrl(true)) return false;

            try
            {
                var root = Path.GetPathRoot(path);
                return root.IsEmpty() || new DriveInfo(root).DriveType != DriveType.Network;
            }
            catch (ArgumentException)
            {
                return true;
            }
        }

        public static GTAppStates GetRunMode(string syncServerPath)
        {
            if (!CheckIsLocal(GTAppUtil.GetRootDir())) return GTAppStates.Network;

            return CheckIsLocal(syncServerPath) ? GTAppStates.Local : GTAppStates.SyncMode;
        }

        /// <summary>
        /// The states the command line gives at the start: Admin (-gardenor:admin) or Starter, then
        /// Worker, NoGui, StartMinimized, Debug and Hotline as switched on.
        /// </summary>
        public static GTAppStates[] GetStartStates(GTCmdArgHandler args)
        {
            var states = new System.Collections.Generic.List<GTAppStates>
            {
                args.ContainsKey(GTCommandArgs.AdminGardenor) ? GTAppStates.Admin : GTAppStates.Starter
            };
            if (args.ContainsKey(GTCommandArgs.Worker)) states.Add(GTAppStates.Worker);
            if (args.ContainsKey(GTCommandArgs.NoGui)) states.Add(GTAppStates.NoGui);
            if (args.ContainsKey(GTCommandArgs.StartMinimized)) states.Add(GTAppStates.StartMinimized);
            if (args.ContainsKey(GTCommandArgs.GardenorDebug)) states.Add(GTAppStates.Debug);
            if (args.ContainsKey(GTCommandArgs.Hotline)) states.Add(GTAppStates.Hotline);
            return states.ToArray();
        }
    }
}
