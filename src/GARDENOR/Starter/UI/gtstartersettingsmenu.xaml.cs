/*
 * Code-behind for the starter's settings menu. The constructor binds the main view model,
 * registers for app-status, config-change and show-support messages, and applies the initial
 * language, theme and status state. Two handlers share the job of keeping menu items in step with
 * GTGlobals.AppStatus and the user's rights. AfterAppStatusChanged sets visibility and the
 * construction-mode check, and CheckAdminOptions applies the rights-based parts. Click handlers
 * either send GTMessenger messages, call static view-model methods, or start external processes
 * such as a second admin instance, log files and help.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Messaging;
using Shared;
using Shared.AppStatus;
using Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Shared.UI;
using Shared.Util;
using Shared.ViewModel;
using GARDENOR.Shared;
using GARDENOR.ViewModel;

namespace GARDENOR.Starter.UI
{
    /// <summary>
    /// Interaction logic for GTStarterSettingsMenu.xaml
    /// </summary>
    public partial class GTStarterSettingsMenu
    {

        public GTStarterSettingsMenu(GTStarterMainViewModel mainVm)
        {
            InitializeComponent();
            DataContext = mainVm;
            // The handlers are registered before the initial-state calls below, so a message that
            // arrives while the menu is being built is still handled.
            GTMessenger.Register<GTAppStatusChangedMessage>(this, AfterAppStatusChanged);
            GTMessenger.Register<GTConfigChangeMessage>(this, AfterConfigChanged);
            GTMessenger.Register<GTShowSupport>(this, ShowSupport);
            SetLangStates(GTAbstractGlobals.Config.Get("lang"));
            SetThemeStates(GTAbstractGlobals.Config.Get("theme"));
            // The status handler ignores both arguments, so it is called directly with nulls to
            // apply the current AppStatus once at start-up.
            AfterAppStatusChanged(null, null);
            // Support is hidden only when DisableSupport is Yes. A missing handler or missing env
            // record makes the comparison false, so Support stays visible. GTShowSupport messages
            // can change this later.
            Support.Visibility = GTGlobals.SystemEnvHandler?.GetSysEnv<Database.Model.Templates.System.IGTStandardSystemEnvs>()?.DisableSupport == GTYesNo.Yes ? Visibility.Collapsed : Visibility.Visible;
        }

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private void About(object sender, RoutedEventArgs e)
        {
            GTAbout aboutPanel = new GTAbout();
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, aboutPanel, () => aboutPanel.ShowBrowser()));
        }

        /// <summary>
        /// Opens the sender's own context menu below it, 2 units lower and with no horizontal
        /// shift. Senders that are not FrameworkElements, or that have no context menu, are
        /// ignored.
        /// </summary>
        private void AddPresetButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement button))
            {
                return;
            }

            if (button.ContextMenu == null)
            {
                return;
            }

            button.ContextMenu.IsOpen = true;
            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            button.ContextMenu.HorizontalOffset = 0;
            button.ContextMenu.VerticalOffset = 2;
        }

        /// <summary>
        /// Rebuilds the menu state from GTGlobals.AppStatus inside
        /// GTDispatcherHelper.CheckBeginInvokeOnUI. The message argument is never read.
        /// </summary>
        private void AfterAppStatusChanged(object? recipient, GTAppStatusChangedMessage? msg)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (GTGlobals.AppStatus.Contains(GTAppStates.UnderConstruction))
                {
                    UnderConstruction.IsChecked = true;
                    StartSynchronization.IsEnabled = false;
                }
                else
                {
                    UnderConstruction.IsChecked = false;
                    StartSynchronization.IsEnabled = true;
                }

                // Local mode shows the project configurator and hides all sync and construction
                // items. The early return further down keeps these settings from being changed by
                // CheckAdminOptions.
                if (GTGlobals.AppStatus.Contains(GTAppStates.Local))
                {
                    ProjectConfig.Visibility = Visibility.Visible;
                    ProjectConfigSep.Visibility = Visibility.Visible;

                    StartSynchronization.Visibility = Visibility.Collapsed;
                    UnderConstructionSep.Visibility = Visibility.Collapsed;
                    UnderConstruction.Visibility = Visibility.Collapsed;
                }

                if (GTGlobals.AppStatus.Contains(GTAppStates.Borrow))
                {
                    RetBorSep.Visibility = Visibility.Visible;
                    RetBorrowedLics.Visibility = Visibility.Visible;
                }
                else
                {
                    RetBorSep.Visibility = Visibility.Collapsed;
                    RetBorrowedLics.Visibility = Visibility.Collapsed;
                }

                if (GTGlobals.AppStatus.Contains(GTAppStates.Local))
                {
                    return;
                }

                // Network mode applies rights-based visibility. It may be applied again by the
                // sync-server check below, which is harmless because CheckAdminOptions sets the
                // same values each time.
                if (GTGlobals.AppStatus.Contains(GTAppStates.Network))
                {
                    CheckAdminOptions();
                }

                var configSyncServer = GTGlobals.GetSyncServer;
                GTSyncServerDto? mainServer;
                // Picks the server to check. The first entry with IsMain wins; if none has IsMain,
                // or First throws, entry 0 is used; if that also throws, an empty DTO is used. For
                // example, [A, B(main)] gives B, [A, C] gives A, and an empty list gives a new
                // DTO.
                try
                {
                    mainServer = configSyncServer.First(x => x.IsMain);
                }
                catch
                {
                    try
                    {
                        mainServer = configSyncServer[0];
                    }
                    catch
                    {
                        mainServer = new GTSyncServerDto();
                    }
                }
                

                // Admin options are applied only when at least one sync server is configured and
                // the chosen server's TxtPath is not local. An empty list therefore never reaches
                // CheckRunModeHelper with the placeholder DTO.
                if (configSyncServer != null && configSyncServer.Any() &&
                    !GTRunModeHelper.CheckIsLocal(mainServer.TxtPath))
                {
                    CheckAdminOptions();
                }
            });
        }

        private void AfterConfigChanged(object? recipient, GTConfigChangeMessage obj)
        {
            // Any key other than "lang" is passed to SetThemeStates, which leaves the checkboxes
            // alone for values it does not recognise.
            if (obj.Key == "lang")
            {
                SetLangStates(obj.NewValue);
            }
            else
            {
                SetThemeStates(obj.NewValue);
            }
            // Synchronization can be started only while sync is enabled and not already running.
            if (!GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled) || GTGlobals.AppStatus.Contains(GTAppStates.SyncRunning))
            {
                StartSynchronization.IsEnabled = false;
            }
            else
            {
                StartSynchronization.IsEnabled = true;
            }
        }



        private void ChangeLang(object? sender, RoutedEventArgs e)
        {
            // The clicked item's Name is used as the language code, which matches the En, De, Fr
            // and It names that SetLangStates checks. The change message is sent even if no
            // MenuItem was the source.
            var menuItem = e.OriginalSource as MenuItem;
            if (menuItem != null)
            {
                GTAbstractMainViewModel.ChangeLang(menuItem.Name);
            }

            GTMessenger.Send(new GTLangChangeMessage());

        }

        private void ChangeTheme(object? sender, RoutedEventArgs e)
        {
            var menuItem = e.OriginalSource as MenuItem;
            if (menuItem != null)
            {
                GTAbstractMainViewModel.ChangeTheme(menuItem.Name);
            }

        }

        /// <summary>
        /// Shows the project configurator items and the construction-mode items according to the
        /// user's rights. It is called only from the status handler, and never in Local mode.
        /// </summary>
        private void CheckAdminOptions()
        {
            ProjectConfig.Visibility = GTGlobals.UserRights.CanEnterProjectConfigurator ? Visibility.Visible : Visibility.Collapsed;
            ProjectConfigSep.Visibility = GTGlobals.UserRights.CanEnterProjectConfigurator ? Visibility.Visible : Visibility.Collapsed;
            UnderConstructionSep.Visibility = GTGlobals.UserRights.CanPauseSync ? Visibility.Visible : Visibility.Collapsed; ;
            UnderConstruction.Visibility = GTGlobals.UserRights.CanPauseSync ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ContextMenu_OnOpened(object sender, RoutedEventArgs e)
        {
            // Evaluated each time the menu opens, so a change of auth provider is picked up
            // without rebuilding the control.
            SwitchUserItem.Visibility = CanSwitchUser() ? Visibility.Visible : Visibility.Collapsed;
        }


        private void CreoDebugMode(object? sender, RoutedEventArgs e)
        {
            // The status flag follows the checkbox's state after the click. Checked adds CreoDebug
            // and unchecked removes it.
            if (CreoDebugModeEntry.IsChecked == true)
            {
                GTMessenger.Send(new GTAddAppStatus(GTAppStates.CreoDebug));
            }
            else
            {
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.CreoDebug));
            }
        }

        private void ForceStartSynchronization(object? sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTForceSynchronizationMessage());
        }

        private void LeaveConstructionMode()
        {
            (this.DataContext as GTAbstractMainViewModel)?.LeaveConstructionModeAsync(UnderConstruction);
        }


        /// <summary>
        /// Starts a second instance of the executable with the current arguments plus -gardenor:admin,
        /// and passes -gardenor:noSync along while sync is paused.
        /// </summary>
        private void OpenAdmin(object sender, RoutedEventArgs e)
        {
            Logger.Info("Starting with command {0} and args {1}", GTAppUtil.GetExecutable(GTAppUtil.GetRootDir()), $"{GTAbstractGlobals.CmdArgs.CommandArgsToString(false, 0)} -gardenor:admin");
            // When sync is not paused the parameter is empty, which leaves a trailing space in the
            // arguments.
            string noSynParam = GTGlobals.AppStatus.Contains(GTAppStates.SyncPaused) ? "-gardenor:noSync" : string.Empty;
            ProcessStartInfo info = new ProcessStartInfo(GTAppUtil.GetExecutable(GTAppUtil.GetRootDir()))
            {
                Arguments = GTAbstractGlobals.CmdArgs.CommandArgsToString(false, -1) + $" -gardenor:admin {noSynParam}"
            };

            Process.Start(info);
        }

        private void OpenHelp(object sender, RoutedEventArgs e)
        {
            var help = GTAppUtil.GetHelpFile("GARDENOR_Referencecard_StarterApp.pdf");
            try
            {
                Process.Start(help);
            }
            catch (Exception ex)
            {
                Logger.Info("Help not found {0}", help);
                Logger.Debug(ex);
            }
        }

        private void OpenLogFileCmd(object? sender, RoutedEventArgs e)
        {
            // The user-home log file is opened only if it exists; otherwise the click does
            // nothing.
            if (File.Exists(Path.Combine(GTAppUtil.GetUserHome(), GTAbstractGlobals.LogfileName)))
            {
                Process.Start(Path.Combine(GTAppUtil.GetUserHome(), GTAbstractGlobals.LogfileName));
            }
        }

        private void OpenSupport(object sender, RoutedEventArgs e)
        {
            GTGenericMainViewModel.OpenHelpSystemCmd.Execute(null);
        }

        private void OpenSyncLogFileCmd(object? sender, RoutedEventArgs e)
        {
            if (File.Exists(Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.SyncLogfileName)))
            {
                Process.Start(Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.SyncLogfileName));
            }
        }

        private void OpenUserHome(object? sender, RoutedEventArgs e)
        {
            Process.Start(Path.Combine(GTAppUtil.GetUserHome()));
        }

        private void ResetWindowSize(object? sender, RoutedEventArgs e)
        {
            // FindResource throws if either resource is missing. Each resource must hold a double,
            // or the cast fails.
            App.Wnd.Height = (double)FindResource("HeightStarter");
            App.Wnd.Width = (double)FindResource("WidthStarter");
        }

        private void ReturnBorrowedLics(object? sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTReturnBorrowedLicenses());
        }

        /// <summary>
        /// All four language items are cleared first so that exactly one ends up checked. Any
        /// unknown value, such as "Es", or a null value falls back to De.
        /// </summary>
        private void SetLangStates(string value)
        {
            En.IsChecked = false;
            De.IsChecked = false;
            Fr.IsChecked = false;
            It.IsChecked = false;

            switch (value)
            {
                case "En":
                    En.IsChecked = true;
                    break;
                case "Fr":
                    Fr.IsChecked = true;
                    break;
                case "It":
                    It.IsChecked = true;
                    break;
                case "De":
                    De.IsChecked = true;
                    break;
                default:
                    De.IsChecked = true;
                    break;
            }
        }

        private void SetThemeStates(string value)
        {
            // Only the two known theme names change the checkboxes. Any other value keeps the
            // previous state.
            switch (value)
            {
                case "DarkTheme":
                    LightThemeEntry.IsChecked = false;
                    DarkThemeEntry.IsChecked = true;
                    break;
                case "LightTheme":
                    DarkThemeEntry.IsChecked = false;
                    LightThemeEntry.IsChecked = true;
                    break;
            }
        }

        private void ShowSupport(object? recipient, GTShowSupport obj)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => Support.Visibility = obj.Show ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Does nothing for users without pause rights. The checkbox state after the click decides
        /// whether construction mode is entered or left.
        /// </summary>
        private void SwitchToUnderConstruction(object? sender, RoutedEventArgs e)
        {
            if (!GTGlobals.UserRights.CanPauseSync)
            {
                return;
            }
            if (UnderConstruction.IsChecked)
            {
                EnterConstructionMode();
            }
            else
            {
                LeaveConstructionMode();
            }
        }
    }
}
