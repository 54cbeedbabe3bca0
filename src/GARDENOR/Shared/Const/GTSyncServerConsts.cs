/*
 * Role names of the sync service, plus its config file names and its conf and results directories.
 */
namespace GARDENOR.Shared.Const
{
    public static class GTSyncServerConsts
    {
        public const string Satellite = "satellite";
        public const string Main = "main";
        public const string CfgFilePostfix = ".cfg";
        public const string CfgFilePrefix = "gt_service_";
        public const string ShareCfgFilePrefix = "gt_service_share_";
        /// <summary>
        /// ConfDir and ResultsDir start with a backslash and hold no drive, so they form a full
        /// path only when appended to a root.
        /// </summary>
        public const string ConfDir = "\\GTSTARTER\\installdepot\\gardenor-service-latest\\conf";
        public const string ResultsDir = "\\GTSTARTER\\installdepot\\gardenor-service-latest\\results";

        /// <summary>
        /// Each name is CfgFilePrefix + role + CfgFilePostfix, e.g. gt_service_ + main + .cfg.
        /// ShareCfg uses CfgFilePrefix, not ShareCfgFilePrefix.
        /// </summary>
        public const string MainCfg = "gt_service_main.cfg";
        public const string SatelliteCfg = "gt_service_satellite.cfg";
        public const string ShareCfg = "gt_service_share.cfg";
    }
}
