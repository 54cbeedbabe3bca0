using System;
using System.IO;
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
    }
}
