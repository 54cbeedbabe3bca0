/*
 * View model for a passive satellite share, holding a share name and share path, with the config
 * file named "gt_service_share_" + ServerName + ".cfg". After construction, a weak handler on
 * ShareName copies each new ConfigValue into ServerName, so renaming the share changes ServerName.
 * The handler is attached through WeakEventManager, so the config item holds no strong reference
 * to this view model.
 */
using System.ComponentModel;
using Shared.DB.DTO;
using Shared.DB;
using Shared.Extensions;
using System.Windows;

namespace GARDENOR.Shared.ViewModel.Controls
{
    public class GTPassiveSatConfigViewModel : GTBaseServerConfigViewModel
    {
        private const string ShareNameKey = "service.share.name";
        private const string SharePathKey = "service.satellite.share";

        public GTSyncServerConfigItem ShareName => GetValue(ShareNameKey);

        public GTSyncServerConfigItem SharePath => GetValue(SharePathKey);

        public GTPassiveSatConfigViewModel()
        {
            ShareName.ConfigValue = string.Empty;
            WeakEventManager<GTSyncServerConfigItem, PropertyChangedEventArgs>.AddHandler(ShareName, nameof(ShareName.PropertyChanged), ShareName_PropertyChanged);
            SharePath.ConfigValue = string.Empty;
        }

        public GTPassiveSatConfigViewModel(string cfgName, string mainServer, string serverPath) : base(cfgName, mainServer)
        {
            // Empty name and path are filled in before the handler is attached, so this assignment
            // does not go through ShareName_PropertyChanged.
            if (ShareName.ConfigValue.IsEmpty()) ShareName.ConfigValue = ServerName;
            
            if (SharePath.ConfigValue.IsEmpty()) SharePath.ConfigValue = serverPath;

            WeakEventManager<GTSyncServerConfigItem, PropertyChangedEventArgs>.AddHandler(ShareName, nameof(ShareName.PropertyChanged), ShareName_PropertyChanged);

            ResetChanged();
        }

        protected override string GetServerName(string cfg)
        {
            cfg = cfg.Replace(".cfg", "");
            // Example: "gt_service_share_x.cfg" gives "x", and "gt_service_y.cfg" gives "y".
            // Replace removes the prefix wherever it appears, not only at the start.
            return cfg.Replace(cfg.StartsWith("gt_service_share_")
                ? "gt_service_share_"
                : "gt_service_", "");
        }

        protected override string GetServerPath()
        {
            return SharePath.ConfigValue;
        }

        protected override void SetConfigFileName()
        {
            ConfigFileName = "gt_service_share_" + ServerName + ".cfg";
        }

        private void ShareName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ConfigValue changes are mirrored, and other property notifications are ignored.
            if (e.PropertyName != nameof(GTSyncServerConfigItem.ConfigValue)) return;

            ServerName = ShareName.ConfigValue;
        }
    }
}
