/*
 * Code-behind for the application's main window: it restores and saves the window size, runs the
 * first login flow and the separate hotline login, and then loads projects. It also places the
 * context menus of the hamburger menu and keeps the menu selection in step with the navigation
 * frame. It reacts to messenger messages that open flyouts, change the window state or show a
 * locked database. Startup follows a fixed order: the constructor restores size and registers
 * handlers, Initialized creates the shared frame, Loaded navigates to the start page, and the
 * first ContentRendered picks the login path. Every login path ends in LoadProjects, or in a
 * shutdown or retry.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.UI;
using GARDENOR.Starter.UI;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using Shared;
using Shared.AppStatus;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.ViewModel;
using System.IO;
using System.Windows.Media;
using Shared.Threading;
using System.Windows.Controls;
using System.Collections.Generic;

namespace GARDENOR
{
    using Database.Model.Templates.System;

    public partial class MainWindow
    {
        /// <summary>
        /// Config keys shared by RestoreSizeFromConfig, which reads them at startup, and
        /// SaveSizeChanged, which writes them on every resize. Renaming one loses the saved value.
        /// </summary>
        private const string CustomHeight = "wnd_height";
        private const string CustomWidth = "wnd_width";
        private const string WindowStateKey = "wnd_state";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Size is restored before the start location is chosen, so a saved size takes part in
        /// centering. The minimized start only applies outside admin mode.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            this.RestoreSizeFromConfig();
            // Stored globally so code elsewhere can resolve relative pack URIs against this
            // window's assembly.
            GTGlobals.BaseUri = BaseUriHelper.GetBaseUri(this);

            // In admin (configurator) mode the window swaps to the config style and image.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
            {
                this.Style = (Style) this.FindResource("GTConfigWindowStyle");
                this.StarterWindowImage.Visibility = Visibility.Hidden;
                this.ConfigWindowImage.Visibility = Visibility.Visible;
            }

            // StartMinimized is removed from the app status once used, so later windows or
            // re-evaluations do not start minimized again.
            if (GTGlobals.AppStatus.Contains(GTAppStates.StartMinimized) && !GTGlobals.AppStatus.Contains(GTAppStates.Admin))
            {
                this.WindowState = WindowState.Minimized;
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.StartMinimized));
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            
            // The login decision waits for the first render, so the login dialogs have a visible
            // owner window.
            this.ContentRendered += CheckSwitchToLocal;
            GTMessenger.Register<GTShowFlyout>(this, ShowFlyout);
            GTMessenger.Register<GTAppStatusChangedMessage>(this, AfterAppStatusChanged);
            GTMessenger.Register<GTLangChangedMessage>(this, ReloadSettingsMenu);
            GTMessenger.Register<GTThemeChangedMessage>(this, ReloadSettingsMenu);
            GTMessenger.Register<GTShowAppInformation>(this, ShowAppInformation);
            GTMessenger.Register<GTShowReadOnly>(this, CheckReadonly);
            GTMessenger.Register<GTReLoginMessage>(this, ShowLogin);
            GTMessenger.Register<GTWindowStateMessage>(this, WindowStateChanged);
            // Built once here. Language and theme changes rebuild it through the two message
            // handlers registered above.
            this.ReloadSettingsMenu();
            this.Topmost = false;
        }

        /// <summary>
        /// Custom placement callback for the settings and user context menus. X is the status bar's
        /// left edge, shifted right by 48*scale-48; at 125% scaling that is 60-48 = 12 px, and at
        /// 100% it is 0. If no "StatBar" is found, X is the window's own origin. Y puts the popup's
        /// bottom above the status bar: for a target 800 high, a popup 300 high, a bar 30 high and
        /// scale 1, Y = 800-300-30 = 470. A missing bar counts as 30.
        /// </summary>
        public CustomPopupPlacement[] PlacementForPopup(Size popupSize, Size targetSize, Point offset)
        {
            CustomPopupPlacement placement1 = new CustomPopupPlacement(new Point
            {
                X = (FindChild<GTStatusBar>(this, "StatBar")?.TransformToAncestor(this).Transform(new Point((48f * GetScalingFactor()) - 48f, 0))
                    ?? this.TransformToAncestor(this).Transform(new Point(0, 0))).X,
                Y = (targetSize.Height - popupSize.Height - (FindChild<GTStatusBar>(this, "StatBar")?.ActualHeight ?? 30) * GetScalingFactor())
            }, PopupPrimaryAxis.Horizontal);
            CustomPopupPlacement[] placements = { placement1 };
            return placements;
        }

        /// <summary>
        /// Show LoginWindow and LoadProjects
        /// </summary>
        public async Task ShowLoginAsync(bool cancelIsQuit = true)
        {
            // Create the login dialog
            LoginDialogData login = await DialogManager.ShowLoginAsync(this, GTLangUtil.GetTranslation("Login_Title"),
                GTLangUtil.GetTranslation("Login_Text"), new()
                {
                    ColorScheme = this.MetroDialogOptions.ColorScheme,
                    DialogResultOnCancel = MessageDialogResult.Canceled,
                    InitialUsername = string.Empty,
                    EnablePasswordPreview = false,
                    OwnerCanCloseWithDialog = true,
                    RememberCheckBoxVisibility = Visibility.Hidden,
                    RememberCheckBoxText = GTLangUtil.GetTranslation("Login_SaveLogin_Checkbox"),
                    DefaultButtonFocus = MessageDialogResult.Affirmative,
                    UsernameCharacterCasing = CharacterCasing.Normal,
                    NegativeButtonVisibility = Visibility.Visible,
                    NegativeButtonText = GTLangUtil.GetTranslation("Global_Cancel")
                });
            // A null result means the dialog was cancelled.
            if (login == null)
            {
                if (cancelIsQuit) GTMessenger.Send(new GTShutdownMessage());
                
                return;
            }

            // The requester is kept globally, so the rest of the session uses the credentials
            // entered here.
            GTGlobals.CustomAuthRequester = new(login.Username, login.Password);
            string executeLoginResult = GTGlobals.CustomAuthRequester.ExecuteLogin();
            switch (executeLoginResult)
            {
                // "2" leads to the last-user dialog, which offers to continue as the user saved by
                // an earlier login.
                case "2":
                    await this.UseLastUser(login.Username, cancelIsQuit);
                    break;
                // "1" is success. The display name prefers the current user's entity name and
                // falls back to the typed login name.
                case "1":
                    GTShadowCustomUserEntity userEntity = GTGlobals.CurrentUser;
                    GTAppUtil.SetUserName(userEntity?.Name ?? login.Username);
                    GTAppUtil.SetPasswordEncrypted(login.Password);
                    // The remember checkbox is hidden, so RememberChecked stays at its default and
                    // this branch runs after each successful login.
                    if (!login.RememberChecked)
                    {
                        GTGlobals.GardenorConfig.SaveLastUsedUser(login.Username);
                    }

                    LoadProjects();
                    break;
                // "0" copies the database from main, then reports a wrong username or password and
                // reopens the login.
                case "0":
                    GTDataBase.GetInstance().CopyDbFromMain();
                    await this.PasswordWrongAsync(cancelIsQuit);
                    break;
                // Any other code is shown inside the general failure text.
                default:
                    await DialogManager.ShowMessageAsync(this, GTLangUtil.GetTranslation("Global_Error"),
                        GTLangUtil.GetTranslation("Login_Failed_General", executeLoginResult), MessageDialogStyle.Affirmative,
                        new MetroDialogSettings()
                        {
                            ColorScheme = MetroDialogColorScheme.Theme,
                        });
                    if (cancelIsQuit) GTMessenger.Send(new GTShutdownMessage());
                    break;
            }
        }

        /// <summary>
        /// Colors the top border to show status. UnderConstruction (yellow) wins over SyncDisabled
        /// (red), which wins over the basic color. The check below compares references: when
        /// neither state is set, warnCol is the same basicCol instance, so the border gets
        /// thickness 0. Any other color gives a 3 px top border.
        /// </summary>
        private void AfterAppStatusChanged(object recipient, GTAppStatusChangedMessage msg)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                SolidColorBrush basicCol = new SolidColorBrush
                {
                    Color = Color.FromArgb(255, 31, 50, 66)
                };
                SolidColorBrush errorCol = GTGlobals.AppStatus.Contains(GTAppStates.SyncDisabled)
                    ? new SolidColorBrush { Color = Color.FromArgb(255, 255, 0, 26) }
                    : basicCol;
                SolidColorBrush warnCol = GTGlobals.AppStatus.Contains(GTAppStates.UnderConstruction)
                    ? new SolidColorBrush { Color = Color.FromArgb(255, 255, 205, 54) }
                    : errorCol;
                BorderTop.BorderBrush = warnCol;

                if (BorderTop.BorderBrush == basicCol) BorderTop.BorderThickness = new Thickness(0);
                else BorderTop.BorderThickness = new Thickness(0, 3, 0, 0);
            });
        }

        /// <summary>
        /// On a background thread it waits 3 s, then reports who holds the database lock file and
        /// when the file was created. Any failure, such as a missing file or text without '@', is
        /// logged. The handler unregisters after its first run, so later GTShowReadOnly messages
        /// are not handled.
        /// </summary>
        private void CheckReadonly(object recipient, GTShowReadOnly message)
        {
            new Thread(() =>
            {
                try
                {
                    Thread.Sleep(3000);
                    this.ShowUserDbLocked(File.ReadAllText(GTAbstractDataBase.DbLockFile), new FileInfo(GTAbstractDataBase.DbLockFile).CreationTime);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                GTMessenger.Unregister<GTShowReadOnly>(this);
            }).Start();
        }

        /// <summary>
        /// Runs once: it unsubscribes itself at the end. A "gardenor:hotline" command-line key
        /// takes priority. An AuthProvider of "Windows User" in system env 1 skips the dialog and
        /// loads projects directly. Anything else shows the normal login.
        /// </summary>
        private void CheckSwitchToLocal(object sender, EventArgs e)
        {
            if (GTGlobals.CmdArgs.ContainsKey("gardenor:hotline"))
            {
                this.ShowHotlineLoginAsync();
            }
            else if (GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1).AuthProvider == "Windows User")
            {
                LoadProjects();
            }
            else
            {
                this.ShowLoginAsync();
            }
            this.ContentRendered -= this.CheckSwitchToLocal;
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first T, matched by Name when childName is
        /// not empty. Non-T children are searched recursively. A T whose name does not match is
        /// skipped together with its descendants. Returns null when nothing matches or parent is
        /// null.
        /// </summary>
        private static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // Confirm parent is valid. 
            if (parent == null) return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is not T childType)
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    if (childType is not FrameworkElement {Name: var frameworkElement} || frameworkElement != childName) continue;
                    foundChild = childType;
                    break;
                }
                else
                {
                    foundChild = childType;
                    break;
                }
            }

            return foundChild;
        }

        public enum DeviceCap
        {
            Vertres = 10,
            Desktopvertres = 117
        }

        /// <summary>
        /// Ratio of the primary screen's physical pixel width to its WPF device-independent width.
        /// For example, 1920 / 1536 = 1.25 at 125% scaling. The int/double division gives a
        /// fractional result.
        /// </summary>
        private static float GetScalingFactor()
        {
            return (float) (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / SystemParameters.PrimaryScreenWidth);
        }

        private void GoBack_OnClick(object sender, RoutedEventArgs e)
        {
            GTNavigation.GoBack();
        }

        /// <summary>
        /// Handler for the button variant of invocation: it navigates when the button's data
        /// context is a navigation menu item. Resetting SelectedOptionsIndex to -1 clears the
        /// options selection so the same option can be invoked again, and the pane is closed after
        /// each click.
        /// </summary>
        private void HamburgerMenuControl_OnItemInvoked(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as Button;
            var menuItem = item?.DataContext as GTMenuItem;

            if (menuItem?.IsNavigation ?? false)
                GTNavigation.Navigate(menuItem.NavigationDestination, menuItem);

            this.HamburgerMenuControl.SelectedOptionsIndex = -1;
            this.HamburgerMenuControl.IsPaneOpen = false;
        }

        /// <summary>
        /// Overload for the HamburgerMenu's own invoke event. After an options item, SelectedIndex
        /// is reset from the sender, or 0 if the sender is not a HamburgerMenu, so the main list
        /// keeps a selection.
        /// </summary>
        private void HamburgerMenuControl_OnItemInvoked(object sender, HamburgerMenuItemInvokedEventArgs e)
        {
            var menuItem = e.InvokedItem as GTMenuItem;

            if (menuItem?.IsNavigation ?? false)
                GTNavigation.Navigate(menuItem.NavigationDestination, menuItem);
            
            this.HamburgerMenuControl.SelectedOptionsIndex = -1;
            if (e.IsItemOptions) this.HamburgerMenuControl.SelectedIndex = (sender as HamburgerMenu)?.SelectedIndex ?? 0;
            this.HamburgerMenuControl.IsPaneOpen = false;
        }

        /// <summary>
        /// Shared end point of every login path. Rights are read before the two messages are sent,
        /// so project loading sees the logged-in user's rights. The window-rendered message goes
        /// out before the load request.
        /// </summary>
        private static void LoadProjects()
        {
            // The rights are those of the user who logged in.
            GTGlobals.UserRights.ReadRights(true);
            GTMessenger.Send(new GTWindowRenderedMessage());
            GTMessenger.Send(new GTLoadProjectsMessage());
        }

        /// <summary>
        /// Creates the single frame that GTNavigation uses app-wide and hooks its Navigated event.
        /// The frame must exist before NavigateAppStartPage runs on Loaded. Admin mode does not
        /// navigate to the user client page.
        /// </summary>
        private void MetroWindow_Initialized(object s, EventArgs e)
        {
            GTNavigation.Frame = new Frame {NavigationUIVisibility = NavigationUIVisibility.Hidden};
            GTNavigation.Frame.Navigated += this.SplitViewFrame_OnNavigated;
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Admin))
            {
                this.Loaded += NavigateAppStartPage;
            }
        }

        /// <summary>
        /// One-shot handler: it unsubscribes after the first Loaded so reloading the window does
        /// not navigate again.
        /// </summary>
        private void NavigateAppStartPage(object sender, RoutedEventArgs e)
        {
            GTNavigation.Navigate(new Uri("Starter/UI/GTUserClient.xaml", UriKind.RelativeOrAbsolute),
                null);
            this.Loaded -= NavigateAppStartPage;
        }

        /// <summary>
        /// Opens the item's context menu with custom placement computed by PlacementForPopup
        /// relative to this window. It does nothing when the item has no context menu.
        /// </summary>
        private void OpenAdminSettingsMenu(GTAdminSettingsMenu itemUi)
        {
            var menuUi = itemUi.MenuItem;
            if (menuUi.ContextMenu == null) return;
            menuUi.ContextMenu.PlacementTarget = this;
            menuUi.ContextMenu.HasDropShadow = false;
            menuUi.ContextMenu.HorizontalOffset = 0;
            menuUi.ContextMenu.VerticalOffset = 0;
            menuUi.ContextMenu.Placement = PlacementMode.Custom;
            menuUi.ContextMenu.PlacementTarget = this;
            menuUi.ContextMenu.CustomPopupPlacementCallback = PlacementForPopup;
            menuUi.ContextMenu.IsOpen = true;
            menuUi.ContextMenu.StaysOpen = true;
        }

        /// <summary>
        /// Same placement setup as OpenAdminSettingsMenu, for the user menu item.
        /// </summary>
        private void OpenUserMenu(GTUserMenuItem i)
        {
            var ui = i.MenuItem;
            if (ui.ContextMenu == null) return;
            ui.ContextMenu.PlacementTarget = this;
            ui.ContextMenu.HasDropShadow = false;
            ui.ContextMenu.HorizontalOffset = 0;
            ui.ContextMenu.VerticalOffset = 0;
            ui.ContextMenu.Placement = PlacementMode.Custom;
            ui.ContextMenu.PlacementTarget = this;
            ui.ContextMenu.CustomPopupPlacementCallback = this.PlacementForPopup;
            ui.ContextMenu.IsOpen = true;
            ui.ContextMenu.StaysOpen = true;
        }

        /// <summary>
        /// Same placement setup, for the starter settings menu.
        /// </summary>
        private void OpenUserSettingsMenu(GTStarterSettingsMenu itemUi)
        {
            var menuUi = itemUi.MenuItem;
            if (menuUi.ContextMenu == null) return;
            menuUi.ContextMenu.PlacementTarget = this;
            menuUi.ContextMenu.HasDropShadow = false;
            menuUi.ContextMenu.HorizontalOffset = 0;
            menuUi.ContextMenu.VerticalOffset = 0;
            menuUi.ContextMenu.Placement = PlacementMode.Custom;
            menuUi.ContextMenu.CustomPopupPlacementCallback = PlacementForPopup;
            menuUi.ContextMenu.PlacementTarget = this;
            menuUi.ContextMenu.IsOpen = true;
            menuUi.ContextMenu.StaysOpen = true;
        }

        /// <summary>
        /// After a failed hotline login the app leaves hotline mode and continues as a normal
        /// session with projects loaded, without a second login prompt.
        /// </summary>
        private async Task PasswordHotlineWrongAsync()
        {
            MetroDialogSettings metroDialogSettings = new() {ColorScheme = MetroDialogColorScheme.Theme};
            await DialogManager.ShowMessageAsync(this, "Unauthorized",
                "Switch back to normal", MessageDialogStyle.Affirmative, metroDialogSettings);
            GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.Hotline));
            GTGlobals.IsHotlineMode = false;
            LoadProjects();
        }

        private async Task PasswordWrongAsync(bool cancelIsQuit)
        {
            MetroDialogSettings metroDialogSettings = new() {ColorScheme = MetroDialogColorScheme.Theme};
            await DialogManager.ShowMessageAsync(this, GTLangUtil.GetTranslation("Login_Failed_Title"),
                GTLangUtil.GetTranslation("Login_Failed_WrongUsernamePw"), MessageDialogStyle.Affirmative, metroDialogSettings);
            await this.ShowLoginAsync(cancelIsQuit);
        }

        /// <summary>
        /// Adds the Hotline app status and resets to the default theme before projects load.
        /// </summary>
        private static void PrepareHotlineMode()
        {
            GTMessenger.Send(new GTAddAppStatus(GTAppStates.Hotline));
            Logger.Info("Setting hotline theme");
            GTGlobals.ThemeManager.SetDefaultTheme();
        }

        private void ReloadSettingsMenu(object recipient, GTThemeChangedMessage obj)
        {
            this.ReloadSettingsMenu();
        }

        private void ReloadSettingsMenu(object recipient, GTLangChangedMessage obj)
        {
            this.ReloadSettingsMenu();
        }

        /// <summary>
        /// Runs on the UI thread, so it can be called from message handlers on any thread. Admin
        /// mode adds the settings entry to the admin view model, and returns if that view model is
        /// not registered. Otherwise DisableSupport No or Inherit maps to true and Yes to false,
        /// that value is sent in GTShowSupport, and the personalize content is rebuilt so new
        /// labels and theme apply.
        /// </summary>
        private void ReloadSettingsMenu()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                bool isAdmin = GTGlobals.AppStatus.Contains(GTAppStates.Admin);

                if (isAdmin)
                {
                    var settings = (GTAdminMainViewModel) Ioc.Default.GetService<GTAbstractMainViewModel>();
                    if (settings == null) return;

                    settings.AddSettingMenu(new GTMenuIconItem
                    {
                        Icon = new MahApps.Metro.IconPacks.PackIconMaterialLight { Kind = MahApps.Metro.IconPacks.PackIconMaterialLightKind.Cog },
                        Label = GTLangUtil.GetTranslation("Menu_Settings"),
                        ToolTip = GTLangUtil.GetTranslation("Menu_Settings_Tooltip"),
                        LabelLangKey = "Menu_Settings",
                        ToolTipLangKey = "Menu_Settings_Tooltip",
                        Ui = new GTAdminSettingsMenu(settings),
                        Tag = "SettingsMenu"
                    });
                }
                else
                {
                    var disableSupport = GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().DisableSupport switch
                    {
                        GTYesNo.No or GTYesNo.Inherit => true,
                        _ => false
                    };
                    GTMessenger.Send(new GTShowSupport(disableSupport));

                    this.Personalize.Content = new GTStarterUnitSettings();
                }
            });
        }

        /// <summary>
        /// Reads the saved size; any missing or unparseable value throws and is ignored, which
        /// keeps the XAML size. Sizes below 50 are rejected. Each value is capped to the smallest
        /// working area among all monitors. Example: saved 1200x900 with a smallest area of
        /// 1280x680 gives height 680, width 1200. Only the height exceeds the cap, so it falls back
        /// to the HeightConfig resource and the window is not maximized.
        /// </summary>
        private void RestoreSizeFromConfig()
        {
            try
            {
                double newHeight = double.Parse(GTGlobals.Config.Get(CustomHeight));
                double newWidth = double.Parse(GTGlobals.Config.Get(CustomWidth));

                if (newHeight < 50 || newWidth < 50) return;

                var height = (int) newHeight;
                var width = (int) newWidth;

                foreach (var monitor in System.Windows.Forms.Screen.AllScreens)
                {
                    if (monitor.WorkingArea.Width < width)
                        width = monitor.WorkingArea.Width;
                    if (monitor.WorkingArea.Height < height)
                        height = monitor.WorkingArea.Height;
                }

                // Maximizes when both saved dimensions exceed the cap, or when the last saved
                // state was Maximized.
                if ((newHeight > height && newWidth > width) ||
                    GTGlobals.Config.Get(WindowStateKey) == "Maximized")
                {
                    this.WindowState = WindowState.Maximized;
                }
                if (newHeight > height) newHeight = (double) this.FindResource("HeightConfig");
                if (newWidth > width) newWidth = (double) this.FindResource("WidthConfig");

                this.Height = newHeight;
                this.Width = newWidth;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Saves the state on every size change. A dimension of 50 or less is removed instead of
        /// saved, in line with the &lt; 50 rejection in RestoreSizeFromConfig. Values are written
        /// with the current culture, the same culture double.Parse uses when reading them back.
        /// </summary>
        private void SaveSizeChanged(object sender, SizeChangedEventArgs e)
        {
            GTGlobals.Config.Set(WindowStateKey, this.WindowState.ToString());
            if (this.ActualHeight > 50) GTGlobals.Config.Set(CustomHeight, ActualHeight.ToString());
            else GTGlobals.Config.Remove(CustomHeight);
            if (this.ActualWidth > 50) GTGlobals.Config.Set(CustomWidth, ActualWidth.ToString());
            else GTGlobals.Config.Remove(CustomWidth);
        }

        /// <summary>
        /// Opens or closes the right flyout only when it already has content. If that content is a
        /// UserControl wrapping a tab control, the tab at index msg.Tab is selected and all others
        /// are deselected; an out-of-range index selects none.
        /// </summary>
        private void ShowAppInformation(object recipient, GTShowAppInformation msg)
        {
            if (FlyInContentRight.Content == null) return;

            FlyoutRight.IsOpen = msg.Show;

            if (FlyInContentRight.Content is not UserControl {Content: MetroAnimatedSingleRowTabControl settings}) return;

            var tabItems = TreeHelper.FindChildren<MetroTabItem>(settings).ToList();
            for (int i = 0; i < tabItems.Count; i++)
            {
                tabItems[i].IsSelected = i == msg.Tab;
            }
        }

        /// <summary>
        /// The top flyout takes msg.Content and follows msg.Show. The right flyout always gets
        /// InformationUi, but its open state is only set when InformationUi is null. PostLoad runs
        /// after either case.
        /// </summary>
        private void ShowFlyout(object recipient, GTShowFlyout msg)
        {
            switch (msg.Position)
            {
                case GTShowFlyout.GTFlyoutPosition.Top:
                    this.FlyInContentTop.Content = msg.Content;
                    this.FlyoutTop.IsOpen = msg.Show;
                    break;
                case GTShowFlyout.GTFlyoutPosition.Right:
                    this.FlyInContentRight.Content = msg.InformationUi;
                    if (msg.InformationUi == null) this.FlyoutRight.IsOpen = msg.Show;
                    break;
            }

            msg.PostLoad?.Invoke();
        }

        /// <summary>
        /// Separate login used with the "gardenor:hotline" argument. Cancelling leaves the window
        /// without loading projects. The credentials are compared with fixed values; a match enters
        /// hotline mode, and anything else falls back to a normal session.
        /// </summary>
        private async Task ShowHotlineLoginAsync()
        {
            LoginDialogData login = await DialogManager.ShowLoginAsync(this, "Login", "Data to login",
                new LoginDialogSettings
                {
                    ColorScheme = this.MetroDialogOptions.ColorScheme,
                    DialogResultOnCancel = MessageDialogResult.Canceled,
                    InitialUsername = string.Empty,
                    EnablePasswordPreview = false,
                    OwnerCanCloseWithDialog = true,
                    RememberCheckBoxVisibility = Visibility.Hidden,
                    DefaultButtonFocus = MessageDialogResult.Affirmative,
                    UsernameCharacterCasing = CharacterCasing.Normal,
                });
            if (login == null) return;

            if (login.Username == "Hotline" && login.Password == "<hotline-password>")
            {
                PrepareHotlineMode();
                LoadProjects();
            }
            else
            {
                await this.PasswordHotlineWrongAsync();
            }
        }

        /// <summary>
        /// Re-login keeps the app running on cancel or failure, so cancelIsQuit is false.
        /// </summary>
        private void ShowLogin(object recipient, GTReLoginMessage message)
        {
            ShowLoginAsync(false);
        }

        /// <summary>
        /// Expects the lock file text as two parts separated by '@', passed with the creation time
        /// as format arguments. Text without '@' makes locker[1] throw, which CheckReadonly's catch
        /// logs.
        /// </summary>
        private void ShowUserDbLocked(string readAllText, DateTime creationTime)
        {
            string[] locker = readAllText.Split('@');
            GTMessenger.Send(new GTAskUserMessage("Database_Locked", "Database_Was_Locked", Array.Empty<object>(),
                new object[] {locker[0], locker[1], creationTime}, MessageDialogStyle.Affirmative, null,
                GTAskUserMessage.OkCancelDialogSettings));
        }

        /// <summary>
        /// Marks the event handled so the click does not bubble further. Navigation items navigate
        /// first. Then, if the item has a UI, the matching context menu opens by its type; more
        /// than one check can match because they are separate ifs.
        /// </summary>
        private void ShowUserMenu(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var originalSourceBtn = (e.OriginalSource as Button)?.DataContext;
            // The configurator's tree entries in the options menu open their pages.
            if (originalSourceBtn is GTMenuIconItem { IsNavigation: true } navigationItem)
                GTNavigation.Navigate(navigationItem.NavigationDestination, navigationItem);
            if (originalSourceBtn is not IGTMenuHasUi userMenuItem) return;

            if (userMenuItem.Ui is GTUserMenuItem item)
                this.OpenUserMenu(item);
            if (userMenuItem.Ui is GTStarterSettingsMenu userSettingsItem)
                this.OpenUserSettingsMenu(userSettingsItem);
            if (userMenuItem.Ui is GTAdminSettingsMenu adminSettingsItem)
                this.OpenAdminSettingsMenu(adminSettingsItem);
        }

        /// <summary>
        /// Shows the navigated page in the hamburger menu. Selection uses the menu item passed as
        /// ExtraData to Navigate, or otherwise a lookup by URI in the main view model. The back
        /// button is visible only when the frame has history. Errors, such as a DataContext of
        /// another type, are logged rather than thrown.
        /// </summary>
        private void SplitViewFrame_OnNavigated(object sender, NavigationEventArgs e)
        {
            try
            {
                this.HamburgerMenuControl.Content = e.Content;
                this.HamburgerMenuControl.SelectedItem = e.ExtraData ?? ((GTAbstractMainViewModel)this.DataContext).GetItem(e.Uri);
                this.HamburgerMenuControl.SelectedOptionsItem = e.ExtraData ?? ((GTAbstractMainViewModel)this.DataContext).GetOptionsItem(e.Uri);
                this.GoBackButton.Visibility = GTNavigation.Frame.CanGoBack ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// A tooltip inside a Grid shows only while that grid is under the mouse. Any other tooltip
        /// shows only while the main window is active.
        /// </summary>
        private void ToolTip_OnOpened(object sender, RoutedEventArgs e)
        {
            if (sender is not GTToolTip tooltip) return;

            var test = (tooltip.TemplatedParent as ContentPresenter)?.Parent;

            if (test is Grid contentPresenterParent)
            {
                tooltip.Visibility = contentPresenterParent.IsMouseOver ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                tooltip.Visibility = MainWnd.IsActive ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Path for login code "2". With no saved last user it shows the offline error and reopens
        /// the login. If the typed name equals the last user, the only choice is OK, which
        /// continues. For a different name the user picks between continuing as the last user and
        /// reopening the login.
        /// </summary>
        private async Task UseLastUser(string loginName, bool cancelIsQuit)
        {
            MetroDialogSettings metroDialogSettings = new() {ColorScheme = MetroDialogColorScheme.Theme};
            string lastUser = GTGlobals.GardenorConfig.GetLastUser()?.UserName;
            if (lastUser == null)
            {
                await DialogManager.ShowMessageAsync(this, GTLangUtil.GetTranslation("Global_Error"),
                    GTLangUtil.GetTranslation("Login_Failed_General", GTLangUtil.GetTranslation("Login_Error_Offline")),
                    MessageDialogStyle.Affirmative, metroDialogSettings);
                await this.ShowLoginAsync(cancelIsQuit);
                return;
            }

            MessageDialogResult result = string.Equals(loginName, lastUser)
                ? await DialogManager.ShowMessageAsync(this, GTLangUtil.GetTranslation("Global_Error"),
                    GTLangUtil.GetTranslation("Login_Failed_UseLastUser", lastUser), MessageDialogStyle.Affirmative,
                    metroDialogSettings)
                : await DialogManager.ShowMessageAsync(this, GTLangUtil.GetTranslation("Global_Error"),
                    GTLangUtil.GetTranslation("Login_Failed_UseLastUser_Continue", lastUser), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
            if (result == MessageDialogResult.Affirmative)
            {
                GTAppUtil.SetUserName(lastUser);
                LoadProjects();
            }
            else
            {
                await this.ShowLoginAsync(cancelIsQuit);
            }
        }
        
        /// <summary>
        /// Closing is always cancelled here. Outside admin mode, a window that is not minimized is
        /// minimized instead, unless "gardenor:inneose509" is "true". Otherwise shutdown is
        /// requested through the messenger.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Admin) && this.WindowState != WindowState.Minimized &&
                GTGlobals.CmdArgs.GetCmdArg("gardenor:inneose509") != "true")
                this.WindowState = WindowState.Minimized;
            else
                GTMessenger.Send(new GTShutdownMessage());
        }

        /// <summary>
        /// Acts only when the message carries no state. It restores a minimized window, and setting
        /// Topmost true then false brings the window to the front without leaving it always on top.
        /// </summary>
        private void WindowStateChanged(object recipient, GTWindowStateMessage message)
        {
            if (message.State.HasValue) return;

            if (this.WindowState == WindowState.Minimized) this.WindowState = WindowState.Normal;
            this.Topmost = true;
            this.Topmost = false;
        }
    }
}
