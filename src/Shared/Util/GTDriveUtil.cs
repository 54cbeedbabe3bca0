/*
 * Classifies a path's drive type, treating UNC paths as network and matching others against
 * mounted drive names, and checks host reachability with one ping where any exception counts as
 * unreachable.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace Shared.Util
{
    public static class GTDriveUtil
    {
        public static DriveType GetPathDriveType(string path)
        {
            if (path.StartsWith("\\\\")) return DriveType.Network;

            // Case-insensitive prefix match, e.g. "d:\data" matches drive "D:\"; no match gives
            // Unknown.
            var drive = DriveInfo.GetDrives().FirstOrDefault(i => path.StartsWith(i.Name, StringComparison.OrdinalIgnoreCase));
            return drive?.DriveType ?? DriveType.Unknown;
        }

        public static bool HostExists(string networkName)
        {
            using (var p = new Ping())
            {
                try
                {
                    var reply = p.Send(networkName);
                    return reply != null && reply.Status == IPStatus.Success;
                }
                catch
                {
                    return false;
                }
            }
        }
    }
}
