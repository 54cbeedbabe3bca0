/*
 * Creo process name, config file names and the parts used to build UI file names.
 */
namespace GARDENOR.Core.DApp.Creo
{
    internal static class GTCreoConsts
    {
        /// <summary>
        /// "_admin_customization.ui" ends with "_customization.ui", so a suffix test for
        /// CustomizationUiSuffix also matches admin UI files.
        /// </summary>
        public const string AdminUiSuffix = "_admin_customization.ui";
        public const string ConfigUiPrefix = "creo_";
        public const string Cpro = "config.pro";
        public const string Csup = "config.sup";
        public const string CustomizationUiSuffix = "_customization.ui";
        public const string ProcessName = "xtop";
    }
}
