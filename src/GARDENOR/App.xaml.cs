using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.DApp.Creo.UI.Starter.Helper;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Core;
using GARDENOR.Core.DApp;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;
using GARDENOR.Shared;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using GARDENOR.Shared.ViewModel.Controls;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using NLog.Config;
using NLog.Targets;
using Shared;
using Shared.AppStatus;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.Util;
using Shared.ViewModel;

namespace GARDENOR
{
    /// <summary>
    /// The program's start: the globals and the command line, logging, the single instance, the
    /// application states, config.db, the view models, the database, the system environments, the
    /// service, the project builder and the main window, and the shutdown and restart.
    /// </summary>
    public partial class App : Application
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The messenger holds its recipients weakly, so the builder lives here.
        /// </summary>
        private JalleMexBuilder _builder;

        /// <summary>
        /// The main window, once it is shown.
        /// </summary>
        public static MainWindow Wnd { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherUnhandledException += (_, args) => Logger.Error(args.Exception);

            GTGlobals.Configure();
            GTGlobals.Init("pack://application:,,,/GARDENOR;component/Themes/Light.xaml", "pack://application:,,,/GARDENOR;component/Themes/Dark.xaml");
            var args = GTAbstractGlobals.CmdArgs;
            ApplyFolderSwitches(args);
            ConfigureLogging();
            Logger.Info("Start {0}", string.Join(" ", Environment.GetCommandLineArgs().Skip(1)));

            GTGlobals.CurrentWindowsLang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            GTLangUtil.SwitchLanguage(args.GetCmdArg(GTCommandArgs.Lang).IsEmpty()
                ? GTAbstractGlobals.Config.Get("lang", GTGlobals.CurrentWindowsLang)
                : args.GetCmdArg(GTCommandArgs.Lang));
            GTAbstractGlobals.ThemeManager?.SetDefaultTheme();

            // The worker writes its project's configuration itself instead of handing it on.
            if (!args.ContainsKey(GTCommandArgs.Worker) && HandOnToRunningInstance(args))
            {
                Shutdown();
                return;
            }

            GTMessenger.Register<GTDoRestartMessage>(this, (_, message) => Restart(message));

            foreach (var state in GTRunModeHelper.GetStartStates(args))
            {
                GTMessenger.Send(new GTAddAppStatus(state));
            }

            GTGlobals.GardenorConfigInit();
            ConfigureServices(GTGlobals.AppStatus.Contains(GTAppStates.Admin));

            // A database that fails to open sends GTShutdownMessage: the start stops there.
            var dbFailed = false;
            GTMessenger.Register<GTShutdownMessage>(this, (_, _) => dbFailed = true);
            var db = GTDataBase.GetInstance();
            if (args.GetCmdArg(GTCommandArgs.Db).IsEmpty()) db.ChangeDatabase();
            else db.ChangeDatabase(args.GetCmdArg(GTCommandArgs.Db));
            if (dbFailed)
            {
                Shutdown();
                return;
            }

            GTMessenger.Register<GTShutdownMessage>(this, (_, _) => DoShutdown());
            GTRunModeHelper.ApplyDatabaseSettings(GTGlobals.AppStatus.Contains(GTAppStates.Admin));
            // The worker serves no pipe: a Starter started meanwhile does not hand it its project.
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Worker)) GTGlobals.StartService();
            _builder = new JalleMexBuilder();
            GTMessenger.Send(new GTAddAppStatus(GTAppStates.Init));

            // The main view model also serves the worker: without a window it runs the progress
            // messages' work with no dialog shown (GTAppDefinitionBuilder and JalleMexBuilder load
            // the projects and start one); a question is refused and dropped, its callback not run.
            var mainViewModel = Ioc.Default.GetService<GTAbstractMainViewModel>();
            var windowless = GTGlobals.AppStatus.Contains(GTAppStates.Worker) || GTGlobals.AppStatus.Contains(GTAppStates.NoGui);
            if (!windowless)
            {
                Wnd = new MainWindow { DataContext = mainViewModel };
                MainWindow = Wnd;
                Wnd.Show();
            }

            GTRunModeHelper.StartSynchronizationInSyncMode();

            // Without a window nobody logs in, so the projects are loaded as the last step of the
            // start, after the sync has read its settings, on a pool thread; JalleMexRegistry posts
            // the build's callback, and with it the worker's auto start and its wait, to the UI
            // thread.
            if (windowless) Task.Run(() => GTMessenger.Send(new GTLoadProjectsMessage()));
        }

        /// <summary>
        /// Every view model that a view asks Ioc.Default for, one each (the main server's dialog
        /// gets a new one each time it opens); the main view model is the configurator's or the
        /// starter's.
        /// </summary>
        internal static void ConfigureServices(bool admin)
        {
            var services = new ServiceCollection()
                .AddSingleton<JalleMexRegistry>()
                .AddSingleton<GTComputerGroupEntryViewModel>()
                .AddSingleton<GTUserGroupEntryViewModel>()
                .AddSingleton<GTEditModeViewModel>()
                .AddSingleton<GTCurrentSearchViewModel>()
                .AddSingleton<GTUnitTreeViewModel>()
                .AddSingleton<GTSelectedInfoHelper>()
                .AddSingleton<GTPsfGroupViewModel>()
                .AddSingleton<GTConfigUserGroupViewModel>()
                .AddSingleton<GTConfigComputerGroupViewModel>()
                .AddSingleton<GTPtcLicServerViewModel>()
                .AddSingleton<JalleMexGroupingViewModel>()
                .AddSingleton<JalleMexGroupEntryViewModel>()
                .AddSingleton<GTSyncServerResourceViewModel>()
                .AddSingleton<GTSwLicServerViewModel>()
                .AddSingleton<GTGroupingViewModel>()
                .AddSingleton<GTAuthUserViewModel>()
                .AddSingleton<GTRoleRightViewModel>()
                .AddSingleton<GTRoleProjectViewModel>()
                .AddTransient<GTMainServerConfigViewModel>()
                .AddSingleton<GTGroupViewModel>()
                .AddSingleton<GTDraggableConfigGroupViewModel>()
                .AddSingleton<GTCreoLicServerViewModel>()
                .AddSingleton<GTCreoPsfKeysViewModel>()
                .AddSingleton<GTBorrowInfo>()
                .AddSingleton<GTAllUserGroupsViewModel>()
                .AddSingleton<GTAllComputerGroupsViewModel>();
            if (admin) services.AddSingleton<GTAbstractMainViewModel, GTAdminMainViewModel>();
            else services.AddSingleton<GTAbstractMainViewModel, GTStarterMainViewModel>();
            Ioc.Default.ConfigureServices(services.BuildServiceProvider());
        }

        /// <summary>
        /// The shutdown: in the configurator the database is copied back and its lock released
        /// first, which may stop the shutdown; then the sync stops and the program ends.
        /// </summary>
        internal void DoShutdown()
        {
            GTRunModeHelper.PreShutdown(() => GTDispatcherHelper.InvokeOnUI(() =>
            {
                if (GTGlobals.FileSyncerJob != null) GTGlobals.StopSynchronization();
                GTGlobals.StarterAppReceiver?.Close();
                Shutdown();
            }));
        }

        /// <summary>
        /// Starts the program again with the same command line (as configurator when asked),
        /// after a delay that lets this instance end, then ends this one. The command line leaves out
        /// the project, so the new instance does not start it again.
        /// </summary>
        private void Restart(GTDoRestartMessage message)
        {
            var arguments = GTAbstractGlobals.CmdArgs.CommandArgsToString(false, 2000);
            if (message.AsAdmin) arguments += " -" + GTCommandArgs.AdminGardenor;
            if (message.Minimized) arguments += " -" + GTCommandArgs.StartMinimized;
            Process.Start(Process.GetCurrentProcess().MainModule?.FileName ?? "GARDENOR.exe", arguments);
            DoShutdown();
        }

        /// <summary>
        /// A second start of the same role hands its project (or just the request to be shown) to
        /// the instance that runs already; true when there is one.
        /// </summary>
        private static bool HandOnToRunningInstance(GTCmdArgHandler args)
        {
            var sender = GTGlobals.StarterAppMainSender;
            if (sender == null || !sender.IsRunning()) return false;

            var project = args.GetCmdArg(GTCommandArgs.ProjectGardenor);
            if (project.IsEmpty()) sender.BringToForeGround();
            else sender.StartProject(project, args.FilteredArgsAsString(":"));
            return true;
        }

        private static void ApplyFolderSwitches(GTCmdArgHandler args)
        {
            if (!args.GetCmdArg(GTCommandArgs.Home).IsEmpty()) GTAppUtil.SetUserHome(args.GetCmdArg(GTCommandArgs.Home));
            if (!args.GetCmdArg(GTCommandArgs.Appdata).IsEmpty()) GTAppUtil.SetAppData(args.GetCmdArg(GTCommandArgs.Appdata));
            var temp = args.GetCmdArg(GTCommandArgs.Temp);
            if (temp.IsEmpty()) return;

            Directory.CreateDirectory(temp);
            Environment.SetEnvironmentVariable("TEMP", temp);
            Environment.SetEnvironmentVariable("TMP", temp);
        }

        /// <summary>
        /// The log goes to the user's home, in the file GTGlobals.Init named; the sync classes
        /// (namespaces ending in Sync) write to the sync log beside it.
        /// </summary>
        private static void ConfigureLogging()
        {
            var config = new LoggingConfiguration();
            var level = GTAbstractGlobals.CmdArgs.ContainsKey(GTCommandArgs.GardenorDebug) ? LogLevel.Debug : LogLevel.Info;
            config.AddRule(level, LogLevel.Fatal, CreateFileTarget("sync", GTGlobals.SyncLogfileName), "*Sync.*", true);
            config.AddRule(level, LogLevel.Fatal, CreateFileTarget("file", GTAbstractGlobals.LogfileName));
            LogManager.Configuration = config;
        }

        private static FileTarget CreateFileTarget(string name, string fileName) => new FileTarget(name)
        {
            FileName = Path.Combine(GTAppUtil.GetUserHome(), fileName),
            Layout = "${longdate} ${level:uppercase=true} ${logger} ${message} ${exception:format=tostring}"
        };
    }
}
