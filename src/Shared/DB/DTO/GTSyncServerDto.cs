/*
 * Holds one sync server's database row (flags, paths, REST base, stored config file bytes) and
 * acts on that server. Getters expand environment variables in the path and server name, and the
 * display name falls back to the server name. PingHost records the round-trip time to the host in
 * TxtPath. DeleteSatellite asks the main server's SignalR hub to delete this service when active,
 * removes its state and config files from the main server's share, and then deletes the row.
 * RestoreConfigFile writes the stored config bytes back to that share.
 */
using GARDENOR.Shared.DB;
using Microsoft.AspNetCore.SignalR.Client;
using NLog;
using PostSharp.Patterns.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;
using Shared.ViewModel;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;

namespace Shared.DB.DTO
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSyncServerDto : GTBindableBaseNoValidation
    {
        #region Private fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private string _displayName;
        private string _txtPath;
        private string _configFileName;
        private string _txtServername;

        #endregion Private fields

        public GTSyncServerDto()
        {
        }

        /// <summary>
        /// A copy of the row of another server.
        /// </summary>
        public GTSyncServerDto(GTSyncServerDto other)
        {
            Active = other.Active;
            CheckSumValidate = other.CheckSumValidate;
            _displayName = other._displayName;
            IntId = other.IntId;
            IsMain = other.IsMain;
            RestBase = other.RestBase;
            SyncType = other.SyncType;
            TxtComment = other.TxtComment;
            _txtPath = other._txtPath;
            _txtServername = other._txtServername;
            _configFileName = other._configFileName;
            ConfigFile = other.ConfigFile;
        }

        #region DB Row

        public GTYesNo Active { get; set; }

        public GTYesNo CheckSumValidate { get; set; }

        public string DisplayName
        {
            // An empty stored display name falls back to the expanded server name.
            get => _displayName.IsEmpty() ? TxtServername : _displayName;
            set => _displayName = value;
        }

        public long IntId { get; set; }

        public bool IsMain { get; set; }

        public bool IsSelected { get; set; }

        public long Ping { get; set; }

        public string RestBase { get; set; }

        public GTSyncType SyncType { get; set; }

        public string TxtComment { get; set; }

        public string TxtPath
        {
            // An empty stored path yields null, while an empty server name yields string.Empty; a
            // stored "%X%\a" comes back with %X% replaced by that variable's value.
            get => _txtPath.IsEmpty() ? null : Environment.ExpandEnvironmentVariables(_txtPath);
            set => _txtPath = value;
        }

        /// <summary>
        /// Same as TxtPath, but without expanded env vars, so that the path is shown as it is in the Database.
        /// </summary>
        public string TxtPathDisplay
        {
            // Reads and writes the same field as TxtPath, so either setter changes both
            // properties.
            get => _txtPath;
            set => _txtPath = value;
        }

        public string TxtServername
        {
            get => _txtServername.IsEmpty() ? string.Empty : Environment.ExpandEnvironmentVariables(_txtServername);
            set => _txtServername = value;
        }

        public string ConfigFileName
        {
            get => _configFileName.IsEmpty() ? string.Empty : _configFileName;
            set => _configFileName = value;
        }
        public byte[] ConfigFile { get; set; }

        #endregion DB Row

        #region Public methods

        public void PingHost()
        {
            var pinger = new Ping();

            try
            {
                // TxtPath must parse as an absolute URI; a null or relative path throws here and
                // lands in the catch. The timeout is 2000 ms.
                var reply = pinger.Send(new Uri(TxtPath).Host, 2000);
                if (reply?.Status == IPStatus.Success)
                {
                    Ping = reply.RoundtripTime;
                    Logger.Debug("Ping to {0}, took {1}", TxtPath, Ping);
                    return;
                }
            }
            catch
            {
                Logger.Debug("Ping to {0} failed.", TxtPath);
            }

            // Reached on an exception or a non-success status, so Ping is larger than any measured
            // round trip.
            Ping = long.MaxValue;
        }
        public void DeleteSatellite(GTSyncServerDto mainServer, bool isActive)
        {
            if (isActive)
            {
                //try to shut down service instance      
                string restBase = mainServer.RestBase;
                // Without a REST base, the hub is reached on port 8092 of the main server.
                if (restBase.IsEmpty())
                    restBase = "http://" + mainServer.TxtServername + ":8092";
                // Not awaited: the file and row deletions below run without waiting for the hub
                // call, whose errors are only logged.
                _ = CallDeleteMethod(restBase).ConfigureAwait(true);
            }

            //delete state file
            var stateFile = @"\\" + mainServer.TxtServername + @"\GTSTARTER\installdepot\gardenor-service-latest\results\" +
                            "gardenor_satellite_info_" + TxtServername + ".json";
            // Both files sit on the main server's install share; the state file name ends with
            // this server's expanded name.
            GTFileUtil.Delete(stateFile, true, true);

            //delete config file
            var configFile = @"\\" + mainServer.TxtServername + @"\GTSTARTER\installdepot\gardenor-service-latest\conf\" +
                             ConfigFileName;
            GTFileUtil.Delete(configFile, true, true);

            // The row is removed by IntId even when the hub call or the file deletions did not
            // succeed.
            GTDataBase.GetInstance().DeleteSyncServer(IntId);
        }

        public bool RestoreConfigFile(string mainServerName)
        {
            try
            {
                var path = @"\\" + mainServerName + @"\GTSTARTER\installdepot\gardenor-service-latest\conf\" + ConfigFileName;
                using (StreamWriter outputFile = new StreamWriter(path))
                {
                    // The bytes are decoded with Encoding.Default before writing, and any existing
                    // file is overwritten. A null ConfigFile or an unreachable share throws and
                    // returns false.
                    outputFile.Write(Encoding.Default.GetString(ConfigFile));
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
        }

        private async Task<string> CallDeleteMethod(string restBase)
        {
            try
            {
                // The hub endpoint is the REST base plus "/satellite".
                var connection = new HubConnectionBuilder().WithUrl(restBase + "/satellite").Build();

                await connection.StartAsync().ConfigureAwait(true);
                // Passes this server's expanded name to the hub's Delete method; the result is
                // always string.Empty.
                await connection.InvokeAsync("Delete", TxtServername).ConfigureAwait(true);
                await connection.StopAsync().ConfigureAwait(true);
                connection = null;
            }
            catch (Exception e)
            {
                Logger.Error("Could not delete service on satellite. Error: {0}", e);
            }
            return string.Empty;
        }

        #endregion Public methods
    }
}
