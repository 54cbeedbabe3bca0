using System;
using NLog;
using Shared.Config;
using Shared.Themes;

namespace Shared
{
    /// <summary>
    /// The program-wide state that the shared code reads; GARDENOR.GTGlobals derives from it and
    /// fills it at the start (GTGlobals.Init).
    /// </summary>
    public abstract class GTAbstractGlobals
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected static GTCmdArgHandler CmdArgsField { get; set; } = new GTCmdArgHandler();

        protected static GTConfig ConfigImpl { get; set; }

        /// <summary>
        /// The command line of the program.
        /// </summary>
        public static GTCmdArgHandler CmdArgs => CmdArgsField;

        /// <summary>
        /// The user's settings (window size, language, theme ...), null before the start.
        /// </summary>
        public static GTConfig Config => ConfigImpl;

        public static GTThemeSwitcher ThemeManager { get; set; }

        /// <summary>
        /// The file name of the log in the user home.
        /// </summary>
        public static string LogfileName { get; set; }

        /// <summary>
        /// The organisational units chosen, from the root down.
        /// </summary>
        public static GTCurrentUnits CurrentUnits { get; } = new GTCurrentUnits();

        /// <summary>
        /// The base of relative image URIs: the main window's.
        /// </summary>
        public static Uri BaseUri { get; set; }

        public static bool IsHotlineMode { get; set; }

        public static GTGlobalSingletonHandler GlobalSingletonHandler { get; } = new GTGlobalSingletonHandler();
    }
}
