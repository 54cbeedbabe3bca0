/*
 * Picks the sync servers a client should use and saves the preferred one in the local
 * configuration. GetCurrentSyncServerList loads the configured servers, can narrow them to the
 * main server, and marks main servers. With several servers it ranks them through FindBestServer,
 * which drops unusable servers, pings the rest and sorts them by ping. The only or top-ranked
 * server is saved through SaveToLastUsed, and a semaphore lets one caller do this at a time.
 */
using Database.Model.Templates.System;
using NLog;
using Shared.DB.DTO;
using Shared.Extensions;
using Shared.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace GARDENOR.Shared.DB
{
    public static class GTSyncServerUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// !!!!!!!!! ATTENTION sets LAST used Server
        /// </summary>
        public static List<GTSyncServerDto> GetCurrentSyncServerList()
        {
            List<GTSyncServerDto> servers;
            // Released in the finally block, so an exception from the database or a ping does not
            // block later callers.
            Semaphore.Wait();
            try
            {
                servers = GTDataBase.GetInstance().GetSyncServers();
                // With satellites disabled, only the server with IntId 1 is kept. If no such row
                // exists, the list is empty and the zero-server case below applies.
                if (GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().DisableSatServer == 1)
                {
                    Logger.Info("Satellite servers are disabled. Using only Main server");
                    servers = servers.Where(x => x.IntId == 1).ToList();
                }

                foreach (GTSyncServerDto server in servers)
                {
                    // Any server with a REST base address is treated as a main server.
                    if (!server.RestBase.IsEmpty()) server.IsMain = true;
                    string type = server.IsMain ? "Main" : "Satellite";
                    Logger.Debug("Configured Server " + server.DisplayName + ", Type " + type);
                }

                switch (servers.Count)
                {
                    //Only one Server
                    case 1:
                        servers[0].IsMain = true;
                        SaveToLastUsed(servers[0]);
                        break;
                    //Emergency case fallback default, should not be possible 
                    case 0:
                        // A new default DTO is saved as last used, but the method still returns
                        // the empty list.
                        GTSyncServerDto server = new GTSyncServerDto() { IsMain = true };
                        SaveToLastUsed(server);
                        break;
                    //General case
                    default:
                        // Example: a main server at 40 ms and a reachable satellite at 12 ms rank
                        // the satellite first, so the satellite is saved. If ranking drops every
                        // server, nothing is saved and the unranked list is returned.
                        List<GTSyncServerDto> bestServers = FindBestServer(servers);
                        if (bestServers is not null && bestServers.Any()) SaveToLastUsed(bestServers[0]);

                        Logger.Debug("Server Ranking:");
                        int rank = 1;
                        foreach (GTSyncServerDto ser in bestServers)
                        {
                            Logger.Info($"{rank}. {ser.DisplayName}, Ping {ser.Ping}");
                            rank++;
                        }

                        return bestServers.Any() ? bestServers : servers; // if best is empty, also a emergency fallback
                }
            }
            finally
            {
                Semaphore.Release();
            }

            return servers;
        }

        public static GTSyncServerDto GetSyncServer(long id)
        {
            return GTDataBase.GetInstance().GetSyncServer(id);
        }

        private static List<GTSyncServerDto> FindBestServer(IEnumerable<GTSyncServerDto> allServers)
        {
            List<GTSyncServerDto> result = new List<GTSyncServerDto>();
            // The filters are lazy, so each server is checked and then pinged in turn inside the
            // loop. Servers without a path are dropped, main ones included. Main servers skip the
            // folder check; a satellite is kept only if the app-system folder exists under its
            // path, and any exception counts as absent.
            foreach (GTSyncServerDto server in allServers.Where(srv =>
            {
                if (!srv.TxtPath.IsEmpty())
                    return true;
                Logger.Debug("No path given for server {0}", srv.DisplayName);
                return false;
            }).Where(srv =>
            {
                if (srv.IsMain)
                    return true;
                try
                {
                    bool envExists = GTFileUtil.NetworkDirectoryExists(Path.Combine(srv.TxtPath, GTAppUtil.GetAppSystem()));
                    Logger.Debug(envExists
                        ? "Environment exists on server " + srv.DisplayName
                        : "Environment does not exist on server " + srv.DisplayName);
                    return envExists;
                }
                catch (Exception ex)
                {
                    Logger.Debug(ex);
                    return false;
                }
            }))
            {
                server.PingHost();
                result.Add(server);
            }
            // OrderBy keeps the configured order for servers with equal ping.
            List<GTSyncServerDto> sortedList = result.OrderBy(x => x.Ping).ToList();
            return sortedList;
        }
        private static void SaveToLastUsed(GTSyncServerDto syncServer)
        {
            GTGlobals.GardenorConfig.SaveLastSyncServer(syncServer);
        }
    }
}
