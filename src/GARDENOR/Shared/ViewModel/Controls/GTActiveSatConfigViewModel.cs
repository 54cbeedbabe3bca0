/*
 * Configuration view model for a satellite service that marks its service type as "satellite" and
 * writes its server path to the database's sync-server list whenever the path is assigned. The
 * server name, config file names and the original file name are inherited and decide which stored
 * record gets updated. The database write is queued on the UI thread.
 */
using AutoMapper;
using GARDENOR.Shared.DB;
using Shared.DB.DTO;
using Shared.Extensions;
using Shared.Threading;
using System;
using System.Linq;
using System.Windows;

namespace GARDENOR.Shared.ViewModel.Controls
{
    public class GTActiveSatConfigViewModel : GTAbstractServerConfigViewModel
    {
        private string _serverPath;

        public string ServerPath
        {
            get { return _serverPath; }
            // Every assignment, including the one made in the constructor, saves to the database
            // at once.
            set
            {
                _serverPath = value;
                SaveServerPath();
            }
        }


        public GTActiveSatConfigViewModel()
        {
            ServiceType.ConfigValue = "satellite";
        }

        public GTActiveSatConfigViewModel(string cfgName, string mainServer, string serverPath) : base(cfgName, mainServer)
        {
            ServiceType.ConfigValue = "satellite";
            ServerPath = serverPath;
            ResetChanged();
        }

        protected override string GetServerPath()
        {
            return ServerPath;
        }

        #region Save

        private void SaveServerPath()
        {
            // A satellite without a name is not saved; its path is stored when it is saved named.
            if (ServerName.IsEmpty()) return;
            // Any failure while reading or saving is ignored, so assigning ServerPath never
            // throws.
            try
            {
                var list = GTDataBase.GetInstance().GetSyncServers();

                var serverName = ServerName;
                // If the config file was renamed, meaning the original name differs ignoring case,
                // the record is looked up under the name taken from the old file. That way the
                // existing entry is updated with the new name rather than duplicated.
                if (!_originalFileName.IsEmpty() && !string.Equals(_originalFileName, ConfigFileName, StringComparison.OrdinalIgnoreCase))
                {
                    serverName = GetServerName(_originalFileName);
                }

                // When no stored server matches, a new record is created and filled below.
                var syncServer = list.FirstOrDefault(x => string.Equals(x.TxtServername, serverName, StringComparison.OrdinalIgnoreCase)) ?? new GTSyncServerDto();

                syncServer.TxtServername = ServerName;
                syncServer.TxtPath = GetServerPath();
                syncServer.ConfigFileName = ConfigFileName;

                // All fields are set before queuing, so the deferred save writes the final values.
                GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    GTDataBase.GetInstance().SaveSyncServer(syncServer);
                });
            }
            catch { }
        }

        #endregion

    }
}
