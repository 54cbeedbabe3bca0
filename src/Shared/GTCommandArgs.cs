namespace Shared
{
    /// <summary>
    /// Switch names the launcher matches on its command line. Most carry the "gardenor:" prefix;
    /// Project, ProjectUi and GardenorForceSyncAll do not, so lookups must use these exact strings.
    /// </summary>
    public static class GTCommandArgs
    {
        #region commandline constants

        public const string LicServer = "gardenor:licServer";

        public const string AdminGardenor = "gardenor:admin";

        public const string Home = "gardenor:home";

        public const string Temp = "gardenor:temp";

        public const string NoChecksumCheck = "gardenor:noChecksum";

        public const string LicDebug = "gardenor:licDebug";

        public const string NoSync = "gardenor:noSync";

        public const string NoGui = "gardenor:noGui";

        public const string Lang = "gardenor:lang";

        public const string CreoLang = "gardenor:L";

        public const string GardenorLang = "gardenor:CL";

        public const string GardenorDebug = "gardenor:debug";

        /// <summary>
        /// Unprefixed short form of ProjectGardenor; both spellings stay defined and neither may be
        /// renamed alone.
        /// </summary>
        public const string Project = "p";

        public const string ProjectGardenor = "gardenor:p";

        public const string Worker = "gardenor:worker";

        public const string ProjectUiGardenor = "gardenor:pui";

        /// <summary>
        /// Unprefixed short form of ProjectUiGardenor.
        /// </summary>
        public const string ProjectUi = "pui";

        public const string NoProjectAutostart = "gardenor:noProjectAutostart";

        public const string Expcfg = "gardenor:expcfg";

        public const string NetworkTimeout = "gardenor:networkTimeout";

        public const string Hotline = "gardenor:hotline";

        public const string Appdata = "gardenor:appdata";

        public const string GardenorLicTimeout = "gardenor:licTimeout";

        public const string Units = "gardenor:units";

        /// <summary>
        /// Uses an underscore instead of the colon separator, so it does not follow the "gardenor:"
        /// pattern of the other switches.
        /// </summary>
        public const string GardenorForceSyncAll = "gardenor_forceSyncAll";

        public const string RestartDelay = "gardenor:restartDelay";

        public const string Db = "gardenor:db";

        public const string AllowLocalSync = "gardenor:allowLocalSync";

        public const string Inneose509 = "gardenor:inneose509";

        public const string StartMinimized = "gardenor:minimized";

        public const string WorkingDir = "gardenor:workingDir";

        public const string DevMode4992 = "gardenor:devMode4992";

        #endregion commandline constants
    }
}
