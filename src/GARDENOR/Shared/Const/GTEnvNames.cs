/*
 * Gathers environment variable names as public string constants, grouped into regions: the
 * launcher's own variables, Creo, the SD family with its SolidPower, WMDT, PowerXBouncer and WI
 * sub-regions, and Misc. Only the value string counts when a variable is read or set. Several
 * member names differ from their values in spelling or word breaks. The members are const, so the
 * compiler copies their values into every assembly that uses them. Changing a value therefore
 * means rebuilding those assemblies too.
 */
namespace GARDENOR.Shared.Const
{
    public static class GTEnvNames
    {
        #region GT - ENVIRONMENTS

        /// <summary>
        /// Most launcher variables have a "GARDENOR_" prefix; the names further down without it
        /// belong to other tools and must keep their exact spelling.
        /// </summary>
        public const string GardenorExecutionDir = "GARDENOR_EXECUTION_DIR";
        public const string GardenorWorkingDir = "GARDENOR_WORKING_DIR";
        /// <summary>
        /// GARDENOR_PROJECT_DIR_NAME is a different variable from GARDENOR_PROJECT_DIR further
        /// down, which sits under the member name ApplProjectDir rather than a Gardenor name.
        /// </summary>
        public const string GardenorProjectDirName = "GARDENOR_PROJECT_DIR_NAME";
        public const string GardenorTemp = "GARDENOR_TEMP";
        public const string ApplProjectDir = "GARDENOR_PROJECT_DIR";
        public const string GardenorCfgLw = "GARDENOR_CFG_LW";
        public const string GardenorNetLw = "GARDENOR_NET_LW";
        /// <summary>
        /// Gtsdata and GtsdataEscaped drop the prefix from the member name, but their values keep
        /// it: GARDENOR_DATA and GARDENOR_DATA_ESCAPED.
        /// </summary>
        public const string Gtsdata = "GARDENOR_DATA";
        public const string GardenorAppsDir = "GARDENOR_APPS_DIR";
        /// <summary>
        /// Every *_ESCAPED value here pairs with a base variable that has the same name minus that
        /// suffix, for example GARDENOR_APPS_DIR and GARDENOR_APPS_DIR_ESCAPED.
        /// </summary>
        public const string GardenorAppsDirEscaped = "GARDENOR_APPS_DIR_ESCAPED";
        public const string GardenorConfigurationDir = "GARDENOR_CONFIGURATION_DIR";
        public const string GardenorConfigurationDirEscaped = "GARDENOR_CONFIGURATION_DIR_ESCAPED";
        public const string GtsdataEscaped = "GARDENOR_DATA_ESCAPED";
        /// <summary>
        /// Gtsmc stands for GARDENOR_MC, and Mc further down is the plain MC variable.
        /// </summary>
        public const string Gtsmc = "GARDENOR_MC";
        /// <summary>
        /// PROERELEASE, like PROEDATECODE further down, is written as one word after the prefix,
        /// with no underscore inside.
        /// </summary>
        public const string GardenorProerelease = "GARDENOR_PROERELEASE";
        public const string GardenorRootDir = "GARDENOR_ROOT_DIR";
        public const string GardenorRootDirEscaped = "GARDENOR_ROOT_DIR_ESCAPED";
        public const string GardenorServerDir = "GARDENOR_SERVER_DIR";
        public const string GardenorServerDirEscaped = "GARDENOR_SERVER_DIR_ESCAPED";
        public const string GardenorMainServerDir = "GARDENOR_MAIN_SERVER_DIR";
        public const string GardenorMainServerDirEscaped = "GARDENOR_MAIN_SERVER_DIR_ESCAPED";
        /// <summary>
        /// The value writes SERVERONLY as one word, so the variable is GARDENOR_SERVERONLY_DIR and
        /// not GARDENOR_SERVER_ONLY_DIR.
        /// </summary>
        public const string GardenorServeronlyDir = "GARDENOR_SERVERONLY_DIR";
        public const string GardenorServeronlyDirEscaped = "GARDENOR_SERVERONLY_DIR_ESCAPED";
        /// <summary>
        /// GARDENOR_USER is the leading part of several other values (USERSHORT, USERLONG, USER_LW,
        /// USER_CONFIG_DIR, USER_GROUP), so a comparison by prefix would match all of them; names
        /// must be compared in full.
        /// </summary>
        public const string GardenorUser = "GARDENOR_USER";
        /// <summary>
        /// USERSHORT and USERLONG have no underscore before SHORT and LONG, although the member
        /// names split the words.
        /// </summary>
        public const string GardenorUserShort = "GARDENOR_USERSHORT";
        public const string GardenorUserLong = "GARDENOR_USERLONG";
        public const string HomeDrv = "HOMEDRV";
        public const string GardenorDataLib = "GARDENOR_DATA_LIB";
        public const string GardenorVersion = "GARDENOR_VERSION";
        public const string GardenorSyncMode = "GARDENOR_SYNC_MODE";
        public const string GardenorSyncLast = "GARDENOR_SYNC_LAST";
        public const string GardenorEnvName = "GARDENOR_ENV_NAME";
        public const string GardenorPlotConfigDir = "GARDENOR_PLOT_CONFIG_DIR";
        public const string GardenorPlotConfigDirEscaped = "GARDENOR_PLOT_CONFIG_DIR_ESCAPED";
        public const string GardenorPlotFileDir = "GARDENOR_PLOT_FILE_DIR";
        public const string GardenorTrailDir = "GARDENOR_TRAIL_DIR";
        public const string GardenorTrailDirEscaped = "GARDENOR_TRAIL_DIR_ESCAPED";
        public const string GardenorUserLw = "GARDENOR_USER_LW";
        /// <summary>
        /// The four GARDENOR_WC values run WC and the next word together (WCCONTEXT, WCSRVNAME,
        /// WCSRVURL, WCCONTEXTTYPE), while the member names split them.
        /// </summary>
        public const string GardenorWcContext = "GARDENOR_WCCONTEXT";
        public const string GardenorWcSrvName = "GARDENOR_WCSRVNAME";
        public const string GardenorWcSrvUrl = "GARDENOR_WCSRVURL";
        /// <summary>
        /// GARDENOR_WCCONTEXT is a leading part of this value, so a lookup that matched by prefix
        /// would hit both.
        /// </summary>
        public const string GardenorWcContextType = "GARDENOR_WCCONTEXTTYPE";
        /// <summary>
        /// The member name is cased GardeNor, unlike its neighbours; the value uses the usual
        /// GARDENOR_ prefix.
        /// </summary>
        public const string GardeNorWcWs = "GARDENOR_WCWS";
        public const string GardenorUserConfigDir = "GARDENOR_USER_CONFIG_DIR";
        public const string GardenorUserConfigDirEscaped = "GARDENOR_USER_CONFIG_DIR_ESCAPED";
        public const string GardenorProjectName = "GARDENOR_PROJECT_NAME";
        public const string GardenorProedatecode = "GARDENOR_PROEDATECODE";
        public const string GardenorUnitName = "GARDENOR_UNIT_NAME";
        public const string GardenorUnitDir = "GARDENOR_UNIT_DIR";
        public const string GardenorUnitUsed = "GARDENOR_UNIT_USED";
        public const string GardenorUnitTags = "GARDENOR_UNIT_TAGS";
        public const string GardenorUnitDirEscaped = "GARDENOR_UNIT_DIR_ESCAPED";
        public const string GardenorUnitDirName = "GARDENOR_UNIT_DIR_NAME";
        public const string GardenorComputerGroup = "GARDENOR_COMPUTER_GROUP";
        public const string GardenorUserGroup = "GARDENOR_USER_GROUP";
        /// <summary>
        /// The member name suggests the GARDENOR prefix but the value is "USER_CONFIGPRO".
        /// </summary>
        public const string GardenorUserConfigPro = "USER_CONFIGPRO";
        public const string ProMachineType = "PRO_MACHINE_TYPE";
        public const string Lang = "LANG";
        public const string Mc = "MC";

        #endregion

        #region CREO

        public const string CreoCommonFiles = "CREO_COMMON_FILES";
        public const string PtcWfRoot = "PTC_WF_ROOT";
        public const string PtcWfCache = "PTC_WF_CACHE";
        /// <summary>
        /// PRO_DIRECTORY and PROE_DIR just below are separate variables with similar names; choose
        /// by the value string.
        /// </summary>
        public const string ProDirectory = "PRO_DIRECTORY";
        public const string ProeDir = "PROE_DIR";
        public const string ProLang = "PRO_LANG";
        public const string CreoappDirectory = "CREOAPP_DIRECTORY";
        public const string ProeStdKey = "PROE_STD_KEY";
        public const string ProeUserDir = "PROE_USER_DIR";
        public const string CreoAgentHome = "CREO_AGENT_HOME";
        /// <summary>
        /// The member name speaks of showing a notification, while the variable it names is
        /// CREO_MOR_NOTIFY_DISABLE.
        /// </summary>
        public const string ShowNewVersionNotification = "CREO_MOR_NOTIFY_DISABLE";
        public const string CreoAltPath = "PTC_CREO_ALT_SETTINGS_PATH";
        public const string IntralinkDir = "INTRALINK_DIR";

        /// <summary>
        /// The licence variables use a GT prefix instead of GARDENOR.
        /// </summary>
        public const string Gtfcadmin = "GTFC_ADMIN";
        /// <summary>
        /// Like every environment value, GT_LIC_TIMEOUT is read as a string, so whoever reads it
        /// must parse any number in it.
        /// </summary>
        public const string GtLicServer = "GT_LIC_SERVER";
        public const string GtLicTimeout = "GT_LIC_TIMEOUT";

        #endregion

        #region SD

        /// <summary>
        /// Every value in this region before the nested regions is written without underscores, for
        /// example SDCORPCUSTOMIZEDIR.
        /// </summary>
        public const string SdProjectDirHome = "SDPROJECTDIRHOME";
        public const string SdCorpCustomizeDir = "SDCORPCUSTOMIZEDIR";
        public const string PowerXCorpDir = "POWERXCORPDIR";
        public const string SdSiteCustomizeDir = "SDSITECUSTOMIZEDIR";
        public const string StartUpKitDir = "STARTUPKITDIR";
        public const string SdUserCustomizeDir = "SDUSERCUSTOMIZEDIR";
        public const string SdDontStoreUiLayoutFiles = "SDDONTSTOREUILAYOUTFILES";
        public const string SdDisallowInteractiveCustomization = "SDDISALLOWINTERACTIVECUSTOMIZATION";
        public const string TsProDir = "TSPRODIR";

        #region SolidPower

        public const string SolidPowerParts = "SOLIDPOWER_PARTS";

        #endregion

        #region WMDT

        public const string WmdtProfile = "WMDT_PROFILE";
        public const string WmdtDir = "WMDT_DIR";
        public const string WmdtDirCustom = "WMDT_DIR_CUSTOM";
        public const string WgmHome = "WGM_HOME";

        #endregion

        #region PowerXBouncer

        public const string PowerXCopy = "POWERXCOPY";
        public const string PowerXDebugOutput = "POWERX_DEBUGOUTPUT";
        public const string HpglPlotten = "HPGL_PLOTTEN";
        public const string PowerXTmp = "POWERXTMP";
        public const string MelsSrv = "MELSSRV";

        #endregion

        #region WI

        public const string SdDir = "SDDIR";

        #endregion

        #endregion

        #region Misc

        public const string JavaHome = "JAVA_HOME";

        /// <summary>
        /// These two carry the GARDENOR_ prefix but sit in Misc rather than in the first region.
        /// </summary>
        public const string GardenorUseInventorReadOnly = "GARDENOR_USE_INVENTOR_READONLY";
        public const string GardenorInventorContentDir = "GARDENOR_INVENTOR_CONTENT_DIR";

        #endregion Misc
    }
}
