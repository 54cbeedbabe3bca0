/*
 * Wraps a stored sync server record as a satellite of a main server. The constructor picks an
 * active or passive configuration view model from the record's config file name, then loads the
 * satellite's last reported status from a JSON file on the main server. GTSatInformation holds
 * that status and derives a sync interval from its configuration map.
 */
using Newtonsoft.Json;
using Shared.DB.DTO;
using Shared.ViewModel;
using System;
using System.Collections.Generic;
using Shared.Extensions;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.ViewModel.Controls
{
    [NotifyPropertyChanged]
    public class GTSatServer : GTBindableBaseNoValidation
    {
        /// <summary>
        /// A satellite of the main server, with the status it last reported there.
        /// </summary>
        public GTSatServer(GTSyncServerDto syncServerDto, string mainServer)
        {
            // Must be set first, because IsActive and ReadResultJson both read it.
            SyncServerDto = syncServerDto;
            // Its configuration file on the main server, as its kind says; a satellite stored
            // without a file takes its server's name.
            var cfg = syncServerDto.ConfigFileName.IsEmpty() ? syncServerDto.TxtServername : syncServerDto.ConfigFileName;
            SatConfig = IsActive
                ? new GTActiveSatConfigViewModel(cfg, mainServer, syncServerDto.TxtPath)
                : new GTPassiveSatConfigViewModel(cfg, mainServer, syncServerDto.TxtPath);
            ReadResultJson(mainServer);
        }



        #region Properties

        public bool IsActive
        {
            // A null name gives null, which does not equal false, so it counts as passive, as does
            // a name with the share prefix; any other name is active.
            get { return SyncServerDto.ConfigFileName?.StartsWith("gt_service_share_") == false; }
        }

        public GTBaseServerConfigViewModel SatConfig { get; set; }

        public GTSatInformation SatInfo { get; set; }

        public GTSyncServerDto SyncServerDto { get; set; }

        #endregion

        #region Methods

        private void ReadResultJson(string mainServer)
        {
            // A missing file is skipped and any read or parse exception is swallowed, so SatInfo
            // stays null.
            try
            {
                string fileName = $"\\\\{mainServer}\\GTSTARTER\\installdepot\\gardenor-service-latest\\results\\gardenor_satellite_info_{SyncServerDto.TxtServername}.json";
                if (System.IO.File.Exists(fileName))
                {
                    GTSatInformation res = JsonConvert.DeserializeObject<GTSatInformation>(System.IO.File.ReadAllText(fileName));
                    SatInfo = res;
                }
            }
            catch
            {
            }
        }

        #endregion

    }

    public class GTSatInformation
    {
        public string LastShutdown { get; set; }
        public string LastStarted { get; set; }
        public string LastSyncTime { get; set; }
        public string Status { get; set; }
        public string ServiceType { get; set; }
        public Dictionary<string, string> Configuration { get; set; }
        public int SyncInterval
        {
            get
            {
                // Returns 0 when there is no configuration or service type, when the key is
                // missing, or when its value is not an integer.
                if (Configuration == null || ServiceType.IsEmpty())
                    return 0;
                // A service type such as PassiveShare reads share.sync.interval, and any other
                // type reads service.sync.interval, so a value of "300" gives 300.
                bool readParam = Configuration.TryGetValue(ServiceType.StartsWith("Passive") ? "share.sync.interval" : "service.sync.interval", out string param);
                if (readParam == false)
                    return 0;
                if (Int32.TryParse(param, out int interval) == false)
                    return 0;
                return interval;
            }
        }
    }
}
