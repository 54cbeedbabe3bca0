/*
 * View model for the main server's configuration, where the push whitelist is shown as one of four
 * labels but stored in another form. DoReadConfigFile calls ReadConfigFile, then InitPushList
 * turns the stored whitelist into a label and fills PushList, ending with one blank row.
 * SaveAsFile swaps the label for its stored form, calls DoSaveAsFile, and puts the label back
 * afterwards.
 */
using System.Linq;
using Shared.DB.DTO;
using Shared.DB;
using Shared.Enums;
using Shared.Extensions;
using System.Collections.ObjectModel;

namespace GARDENOR.Shared.ViewModel.Controls
{
    public class GTMainServerConfigViewModel : GTAbstractServerConfigViewModel
    {
        /// <summary>
        /// Push mode labels. PushNone and PushSystem are stored unchanged, while PushAll and
        /// PushDirs are translated when saving and reading.
        /// </summary>
        private const string PushNone = "none";
        private const string PushAll = "all data";
        private const string PushSystem = "software";
        private const string PushDirs = "specify directories";

        private const string AddFirewallKey = "service.add.firewall";
        private const string ShareSyncIntervalKey = "share.sync.interval";
        private const string PushWhiteListKey = "service.push.whitelist";

        public GTSyncServerConfigItem AddFirewall => GetValue(AddFirewallKey);

        public ObservableCollection<GTWhiteListItem> PushList { get; set; }
        public GTSyncServerConfigItem PushWhiteList => GetValue(PushWhiteListKey);

        public GTSyncServerConfigItem ShareSyncInterval => GetValue(ShareSyncIntervalKey);

        public GTMainServerConfigViewModel()
        {
            ServiceType.ConfigValue = "main";
            ShareSyncInterval.ConfigValue = "480";
            AddFirewall.ConfigValue = "1";
            PushWhiteList.ConfigValue = PushNone;

            PushList = new ObservableCollection<GTWhiteListItem>();
        }

        public void DoReadConfigFile(string mainServer)
        {
            ServerName = mainServer;
            ReadConfigFile(mainServer);
            // Reset after reading, so any service type the file held is overwritten with "main".
            ServiceType.ConfigValue = "main";
            PushList.Clear();
            InitPushList();
            // The blank row gives the list an empty entry to type into, and empty entries are
            // dropped on save.
            PushList.Add(new GTWhiteListItem(""));
        }

        protected override string GetServerPath()
        {
            return SyncSource.ConfigValue;
        }

        public override GTSyncServerDto SaveAsFile(string mainServer)
        {
            var displayValue = PushWhiteList.ConfigValue;
            // Example: in PushDirs mode with items "a", "" and "b", the stored value is "a,b". If
            // every item is empty it is "none", and PushAll stores "".
            PushWhiteList.ConfigValue = PushWhiteList.ConfigValue switch
            {
                PushAll => "",
                PushDirs => PushList.Any(x => !x.Item.IsEmpty()) ? string.Join(",", 
                    PushList.Where(x => !x.Item.IsEmpty()).Select(x => x.Item)) : "none",
                _ => PushWhiteList.ConfigValue
            };

            try
            {
                return DoSaveAsFile(mainServer);
            }
            finally
            {
                // Runs in finally, so the bound label comes back even if DoSaveAsFile throws.
                PushWhiteList.ConfigValue = displayValue;
            }
        }

        private void InitPushList()
        {
            if (PushWhiteList.ConfigValue is PushNone or PushSystem) return;

            // An empty stored value means all data.
            if (PushWhiteList.ConfigValue.IsEmpty())
            {
                PushWhiteList.ConfigValue = PushAll;
            }
            else
            {
                // Example: "a,b" adds two selected items and switches the label to PushDirs. Split
                // keeps empty segments, so "a,,b" also adds a blank item.
                var paths = PushWhiteList.ConfigValue.Split(',');

                foreach (var item in paths)
                {
                    PushList.Add(new GTWhiteListItem(item) { IsSelected = true });
                }

                PushWhiteList.ConfigValue = PushDirs;
            }
        }
    }
}
