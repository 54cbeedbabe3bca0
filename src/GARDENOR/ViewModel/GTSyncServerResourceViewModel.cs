/*
 * Loads the sync server setup, made of one main server and its satellites, and keeps the switch
 * that turns satellites off. FetchData reads the servers from the database, rebuilds SatServer,
 * sets DisableSatServer from the license and the stored system setting, and then calls
 * FetchSatelliteConfigs. That method scans the main server's config share for gt_service_*.cfg
 * files, fills in the main server's config name and REST base address, and creates or updates
 * satellite records. Changes to DisableSatServer go through SetDisableSatServer, which writes to
 * system env 1 unless _initDisableSatServer marks the assignment as FetchData's load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using Shared.DB;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.ViewModel;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Database.Model.Templates.System;
using System.Collections.ObjectModel;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel.Controls;
using NLog.Fluent;
using Shared;
using Shared.Extensions;

namespace GARDENOR.ViewModel
{
    public class GTSyncServerResourceViewModel : GTBindableBaseNoValidation
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private GTSyncServerDto _mainServer;
        /// <summary>
        /// FetchData clears and refills this same instance rather than replacing it, and the
        /// SatServer setter raises no change notification.
        /// </summary>
        private ObservableCollection<GTSatServer> _satServer = new ObservableCollection<GTSatServer>();
        /// <summary>
        /// The shown code only ever resets this to false, so while it is false, every assignment of
        /// false goes through the license check in the setter.
        /// </summary>
        private bool _askUser;
        private bool _disableSatServer;
        /// <summary>
        /// A one-shot flag: the next SetDisableSatServer call clears it and skips the database
        /// write.
        /// </summary>
        private bool _initDisableSatServer;

        // Every assignment reaches the setter, so loading an unchanged value still takes the flag
        // _initDisableSatServer that FetchData sets, and the admin's next change is saved.
        [PropertyChanged.DoNotCheckEquality]
        public bool DisableSatServer
        {
            get
            {
                return this._disableSatServer;
            }
            set
            {
                //защита от нажатия кнопки "Отмена" в диалоге "Уведомление"
                if (!value && !this._askUser)
                {
                    // Turning satellites back on needs the advanced-extension license, and the
                    // value is applied only when the callback reports Affirmative; any other
                    // result leaves the backing field unchanged.
                    GTGlobals.CheckAdvancedExtensions("Global_Lic_Warning", "Global_Lic_Warning_SatServer", ret =>
                    {
                        if (ret == MessageDialogResult.Affirmative)
                            this.SetDisableSatServer(false);
                    });
                }
                else
                {
                    _askUser = false;
                    this.SetDisableSatServer(value);
                }
            }
            
        }

        
        public GTSyncServerDto MainServer
        {
            get
            {
                return this._mainServer;
            }
            set
            {
                this._mainServer = value;
            }
        }


        public ObservableCollection<GTSatServer> SatServer
        {
            get
            {
                return this._satServer;
            }
            set
            {
                this._satServer = value;
            }
        }

        public void FetchData(bool showError = false) 
        {
            // fetch GTSyncServerDtos from db config
            IList<GTSyncServerDto> syncServers = GTDataBase.GetInstance().GetSyncServers().OrderBy(x => x.IntId).ToList();

            // main server
            this.MainServer = GTDataBase.GetInstance().GetSyncServer(1);
            // The list is sorted by IntId, so when a row with IntId 1 exists, Skip(1) drops that
            // main row. For example, IDs 1, 2 and 5 give satellites 2 and 5; with no row 1, every
            // row counts as a satellite.
            var satServers = syncServers.Any(x => x.IntId == 1) ? syncServers.Skip(1) : syncServers;

            //WPF-18423
            SatServer.Clear();
            foreach (var satServer in satServers)
            {
                // MainServer is dereferenced here, so GetSyncServer(1) must return a server
                // whenever satellites exist.
                SatServer.Add(new GTSatServer(satServer, MainServer.TxtServername));
            }

            if (!GTGlobals.GardeNorStati.Contains(GTGardenorStatus.AdvancedExt))
            {
                // The flag is not set on this path, so SetDisableSatServer also writes 1 to the
                // system env on each fetch.
                this.DisableSatServer = true;
            }
            else
            {
                // Set just before the assignment so that loading the stored value does not write
                // it straight back.
                _initDisableSatServer = true;
                // A stored 1 gives true; any other value gives false, which passes through the
                // license check in the setter.
                this.DisableSatServer = GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().DisableSatServer == 1 ? true : false;
            }

            FetchSatelliteConfigs(showError);
        }

        public void FetchSatelliteConfigs(bool showError = false)
        {
            string hostname = this.MainServer?.TxtServername;
            if (hostname.IsEmpty()) return;

            // For example, host "SRV01" gives
            // \\SRV01\GTSTARTER\installdepot\gardenor-service-latest\conf.
            string cfgPath = @"\\" + hostname + @"\GTSTARTER\installdepot\gardenor-service-latest\conf";
            Logger.Info("Get satellite configs from: {0}", cfgPath);

            try
            {
                if (!CheckDirExists(cfgPath, showError))
                    return;
                var fileNames = Directory.GetFiles(cfgPath, "gt_service_*.cfg")
                    .Select(Path.GetFileName);

                // Names are lowercased so that the comparisons below ignore case. An exception on
                // any file stops the remaining files and is logged at Info level by the catch.
                foreach (var fileName in fileNames.Select(x => x.ToLower()))
                {
                    // For example, host "SRV01" matches "gt_service_srv01.cfg", the main server's
                    // own config.
                    if (fileName == "gt_service_" + hostname.ToLower() + ".cfg")
                    {
                        this.MainServer.ConfigFileName = fileName;
                        TryGetMainWebUrl(fileName, cfgPath);
                    }
                    else if (fileName != "gt_service_main.cfg" && fileName != "gt_service_satellite.cfg" && fileName != "gt_service_share.cfg")
                    {
                        // The share prefix must be removed first, or the second Replace would
                        // leave "share_sat2". For example, "gt_service_share_sat2.cfg" gives
                        // "sat2" and "gt_service_sat3.cfg" gives "sat3".
                        string name = fileName.Replace("gt_service_share_", "").Replace("gt_service_", "").Replace(".cfg", "");
                        CreateSatServer(name, fileName);
                    }
                }
            }
            catch
            {
                Logger.Info("Could not get satellite configs from: {0}", cfgPath);
            }
        }

        /// <summary>
        /// Only fills RestBase when it is empty. Any line starting with the key qualifies,
        /// including longer keys with the same prefix, and the value is kept untrimmed. A read
        /// error is logged, and RestBase keeps whatever was set before it.
        /// </summary>
        private void TryGetMainWebUrl(string cfg, string path)
        {
            /* WPF-22503: Try to get MainServer Web url from cfg file.
             * Expected path structure: \\???\GTSTARTER\installdepot\gardenor-service-latest\conf\gt_service_???.cfg
             */
            if (this.MainServer == null || !this.MainServer.RestBase.IsEmpty())
                return;

            try
            {
                string[] file = File.ReadAllLines(Path.Combine(path, cfg));
                foreach (string line in file)
                {
                    if (!line.StartsWith("service.rest.baseaddress"))
                        continue;

                    // The text after the first '=' is used; later lines with the key overwrite
                    // earlier ones, so the last match wins.
                    string[] parts = line.Split(new char[] { '=' }, 2);
                    // A line that has the key but no '=' is ignored.
                    if (parts.Length < 2)
                        continue;

                    this.MainServer.RestBase = parts[1];
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns false only when a missing directory cannot be created. Missing write access just
        /// shows a warning (when showError is set) and still returns true, so the scan goes on.
        /// </summary>
        private bool CheckDirExists(string path, bool showError)
        {
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch
                {
                    if (showError) GTMessenger.Send(new GTAskUserMessage(
                        "Global_Error",
                        "SyncServer_Main_NotReachable",
                        null,
                        path,
                        MessageDialogStyle.Affirmative,
                        null,
                        null));
                    
                    return false;
                }
            }

            if (!GTFileUtil.HasWriteAccessToFolder(path, null, "") && showError)
                GTMessenger.Send(new GTAskUserMessage(
                    "Dialog_No_Write_Access",
                    "SyncServer_NoWriteAccess",
                    null,
                    path,
                    MessageDialogStyle.Affirmative,
                    GTAskUserMessage.OkCancelDialogSettings));

            return true;
        }

        private void CreateSatServer(string name, string cfg)
        {
            try
            {
                // First throws when no satellite matches by server name ignoring case, and the
                // catch treats that as a new satellite.
                var existing = this.SatServer.First(x => string.Equals(x.SyncServerDto.TxtServername, name, StringComparison.OrdinalIgnoreCase)).SyncServerDto;
                existing.DisplayName = name;
                existing.ConfigFileName = cfg;
                GTDataBase.GetInstance().SaveSyncServer(existing);
            } 
            catch
            {
                // The lowercased name from the file becomes both the display name and the server
                // name. The DTO returned by SaveSyncServer is the one added to the collection.
                GTSyncServerDto newDto = new GTSyncServerDto
                {
                    IsMain = false,
                    DisplayName = name,
                    TxtServername = name,
                    ConfigFileName = cfg
                };
                GTSyncServerDto retDto = GTDataBase.GetInstance().SaveSyncServer(newDto);
                SatServer.Add(new GTSatServer(retDto, MainServer.TxtServername));
            }   
        }

        private void SetDisableSatServer(bool val)
        {
            // SetProperty is given the name "SetDisableSatServer", so the bound DisableSatServer
            // property is raised explicitly on the next line.
            this.SetProperty<bool>(ref this._disableSatServer, val, "SetDisableSatServer");
            OnPropertyChanged("DisableSatServer");

            // The first call after FetchData only updates the UI and consumes the flag.
            if (_initDisableSatServer)
            {
                _initDisableSatServer = false;
                return;
            }

            // Writes to system env row 1, resets the cached globals, then calls GetSysEnv again
            // and discards its result.
            IGTStandardSystemEnvs ent = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1);
            ent.DisableSatServer = val ? 1 : 0;
            GTDataBase.GetInstance().Save(ent);
            GTGlobals.ResetSystemEnvs();
            GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>();
        }
    }
}
