/*
 * Builds and drives the administrator's main window menu: a fixed menu of pages plus Save, hidden
 * entries found by caption, and a configuration tree copied to the top of the options menu and
 * rebuilt when the user's rights for weights or users change. Saving goes through SaveCmd. When
 * authentication changed, it may first ask for a test login. A passed or accepted login stores the
 * user's name and password and adds the current user to the admin role before the save message is
 * sent. Messages switch the Save item on or off, and other commands open flyouts, log files,
 * another instance or pause and resume syncing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GARDENOR.Comm;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.UI.Pages;
using MahApps.Metro.Controls.Dialogs;
using Shared;
using Shared.AppStatus;
using Shared.DB;
using Shared.DB.DTO;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Shared.UI;
using Shared.Util;
using Shared.ViewModel;
using Shared.ViewModel.MenuItem;
using Database.Model.Templates.System;

namespace GARDENOR.ViewModel
{
    public class GTAdminMainViewModel : GTGenericMainViewModel
    {
        #region C'tor

        /// <summary>
        /// The Save entry, looked up by caption once in the constructor; the message handlers and
        /// SaveDb switch its IsEnabled.
        /// </summary>
        private readonly GTMenuItem _saveItem;

        public GTAdminMainViewModel()
        {
            // Must run first: the Save lookup below and every caption lookup in CreateTree use
            // First on MenuItemList, which throws if the entries are not there yet.
            CreateMenuItems();
            GTMessenger.Register<GTChangeSaveButtonStatusMessage>(this, ChangeSaveButtonStatus);
            GTMessenger.Register<GTDbAfterSaveMessage>(this, ActivateSaveItem);
            _saveItem = (GTMenuItem)MenuItemList.First(x => x.Caption == GTMenuTypes.Save.Caption);
            CreateTree();
            // The tree follows the rights: the hotline login lists the entries that need them.
            GTMessenger.Register<GTAppStatusChangedMessage>(this, (_, _) =>
            {
                // Rebuilds only when the pair of rights differs from the one the tree was last
                // built with, and posts the rebuild to the UI thread because it changes the menu
                // collections.
                if (TreeRights() != _treeRights) GTDispatcherHelper.CheckBeginInvokeOnUI(CreateTree);
            });
        }

        #endregion

        /// <summary>
        /// Rights the current tree was built with; compared with TreeRights() on each app status
        /// change.
        /// </summary>
        private (bool Weights, bool Users) _treeRights;

        /// <summary>
        /// Weights is true when the user can see WeightResources, Users when they can see either
        /// UsersRoot or UsersManage.
        /// </summary>
        private static (bool Weights, bool Users) TreeRights() =>
            (GTGlobals.UserRights.CanSeeAny(GTRightRequirement<GardenorRights>.Builder.Add(GardenorRights.WeightResources)),
             GTGlobals.UserRights.CanSeeAny(GTRightRequirement<GardenorRights>.Builder.Add(GardenorRights.UsersRoot, GardenorRights.UsersManage)));

        /// <summary>
        /// The configuration's tree, built again (in place of the last one, before the other
        /// options) when the rights it depends on change.
        /// </summary>
        private void CreateTree()
        {
            // Recorded before building, so the status handler compares against the rights this
            // tree reflects.
            _treeRights = TreeRights();
            TreeViewItems.Clear();
            // Removes the entries a previous run inserted (tagged Option0, Option1, ...) so a
            // rebuild replaces them instead of duplicating them; ToList copies the matches first
            // because OptionsMenu changes inside the loop.
            foreach (var entry in OptionsMenu.OfType<GTMenuIconItem>().Where(x => (x.Tag as string)?.StartsWith("Option") == true).ToList())
            {
                OptionsMenu.Remove(entry);
                MenuItemList.Remove(entry);
            }

            JumpLists.Clear();

            /*
       * SUB CONFIG
       */
            TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("Wizard_Welcome",
                MenuItemList.First(x => x.Caption == GTMenuTypes.Main.Caption && x.PageToOpen is GardenorMainPage)));
            TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_ViewConfigPage",
                MenuItemList.First(x => x.Caption == GTMenuTypes.ViewConfig.Caption)));
            TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_SearchConfigPage",
                MenuItemList.First(x => x.Caption == GTMenuTypes.SearchConfig.Caption)));

            // Weights is listed only in SA mode and only with the weight right; the Users entry
            // below follows the same pattern.
            if (GTGlobals.GardenorConfig.Mode == GTConfigXml.GenesisMode.SA &&
                _treeRights.Weights)
                TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_GeniusWeightPage",
                    MenuItemList.First(x => x.Caption == GTMenuTypes.Weights.Caption)));
            TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_LogConfigPage",
                MenuItemList.First(x => x.Caption == GTMenuTypes.Log.Caption)));
            /*
         * ADVANCED CONFIG
         */
            TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("Wizard_TitleAdvanced", null));
            TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_ComputerGroups",
                MenuItemList.First(x => x.Caption == GTMenuTypes.ComputerGroup.Caption)));

            if (GTGlobals.GardenorConfig.Mode == GTConfigXml.GenesisMode.SA)
            {
                TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_DbUpdate",
                    MenuItemList.First(x => x.Caption == GTMenuTypes.DbUpdate.Caption)));
                TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_AuthSettingsPage",
                    MenuItemList.First(x => x.Caption == GTMenuTypes.Authentication.Caption)));
            }

            TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_SchedMessage",
                MenuItemList.First(x => x.Caption == GTMenuTypes.SchedMessage.Caption)));

            if (GTGlobals.GardenorConfig.Mode == GTConfigXml.GenesisMode.SA &&
                _treeRights.Users)
            {
                TreeViewItems.Add(
                    Tuple.Create<string, IGTMenuItem>("MainMenu_Users", MenuItemList.First(x => x.Caption == GTMenuTypes.Users.Caption)));
            }

            if (GTGlobals.GardenorConfig.Mode == GTConfigXml.GenesisMode.SA)
            {
                // A heading without a menu item: its entry gets a label but no page or
                // destination.
                TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("Global_ExternalOnly", null));
                TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_OpenOtherConfigPage",
                    MenuItemList.First(x => x.Caption == GTMenuTypes.OpenOther.Caption)));
            }

            TreeViewItems.Add(Tuple.Create<string, IGTMenuItem>("MainMenu_License",
                MenuItemList.First(x => x.Caption == GTMenuTypes.License.Caption)));

            // Worked count: in SA mode with both rights the tree holds 14 entries, inserted as
            // Option0 to Option13 at the top of OptionsMenu; outside SA mode it holds 8. Only
            // index 0, the welcome entry, gets an icon.
            int index = 0;
            foreach (Tuple<string, IGTMenuItem> item in TreeViewItems)
            {
                var translationKey = item.Item1;

                // The page's NavigationDestination, which MainWindow navigates to (headings have
                // none), and the label's key, which a change of language translates again.
                var entry = new GTMenuIconItem()
                {
                    Caption = GTLangUtil.GetTranslation(translationKey),
                    LabelLangKey = translationKey,
                    Label = GTLangUtil.GetTranslation(translationKey),
                    PageToOpen = item.Item2?.PageToOpen,
                    NavigationDestination = (item.Item2 as GTMenuItem)?.NavigationDestination,
                    Icon = index == 0
                        ? GTResourceGetter.GetMetroIcon("information-solid", MetroIconSize.Is16x16Icon)
                        : null,
                    Tag = "Option" + index
                };
                // Inserting at the running index keeps the tree in order ahead of the options
                // already there; the entry also goes into MenuItemList, and the removal at the
                // start of the next rebuild takes it out of both.
                OptionsMenu.Insert(index, entry);
                MenuItemList.Add(entry);
                index++;
            }
        } 


        private void ChangeSaveButtonStatus(object recipient, GTChangeSaveButtonStatusMessage obj)
        {
            // Posted through the dispatcher helper so IsEnabled is set on the UI thread.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => _saveItem.IsEnabled = obj.IsActive);
        }

        private void ActivateSaveItem(object recipient, GTDbAfterSaveMessage obj)
        {
            // A finished database save re-enables Save whatever its current state.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => _saveItem.IsEnabled = true);
        }

        protected override void OpenAboutCmd()
        {
            var about = new GTAbout();
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, about, about.ShowBrowser));
        }

        protected override void OpenAdminMessagesCmd()
        {
            GTMessenger.Send(new GTShowUserAlertMessage());
        }

        protected override void OpenLogFileCmd()
        {
            OpenLogFile();
        }

        protected override void OpenSyncLogFileCmd()
        {
            // Opens the sync log only when it exists in the user's home directory; otherwise the
            // command does nothing.
            if (File.Exists(Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.SyncLogfileName)))
                Process.Start(Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.SyncLogfileName));
        }

        protected override void OpenTheOther()
        {
            Logger.Info("Starting with command {0} and args {1}", GTAppUtil.GetExecutable(GTAppUtil.GetRootDir()), GTAbstractGlobals.CmdArgs.CommandArgsToString(false, 0));
            // A paused sync is passed on to the started instance as -gardenor:noSync, so it does not
            // start syncing.
            string args = GTGlobals.AppStatus.Contains(GTAppStates.SyncPaused) ? "-gardenor:noSync" : string.Empty;
            var Info = new ProcessStartInfo(
                    GTAppUtil.GetExecutable(GTAppUtil.GetRootDir()))
            {
                // The flag is appended after a space; with sync running, args is empty and only
                // the space is added.
                Arguments = GTAbstractGlobals.CmdArgs.CommandArgsToString(false, -1) + " " + args
            };


            Process.Start(Info);
        }

        protected override void PauseResumeSyncCmd()
        {
            // Without the pause right the command is ignored.
            if (!GTGlobals.UserRights.CanPauseSync)
            {
                return;
            }
            // Toggles on the current status: a paused sync leaves construction mode, whose task is
            // started but not awaited; otherwise construction mode is entered.
            if (
                GTGlobals.AppStatus.Contains(GTAppStates.SyncPaused)
                )
                LeaveConstructionModeAsync(null).ConfigureAwait(false);
            else
                EnterConstructionMode();
        }

        protected override void RefreshCmd()
        {
        }

        /// <inheritdoc />
        protected override void SaveCmd()
        {
            // A missing system environment gives a null provider, which the comparison below
            // treats as not Windows.
            var authProvider = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1L)?.AuthProvider;
            
            // With changed authentication, a non-Windows provider must go through a test login,
            // and saving then runs from the login callback; for Windows the current user is
            // cleared, the process's user name is set, and saving continues here.
            if (GTGlobals.AuthChanged)
            {
                if (!string.Equals(authProvider, "Windows User")) //not Windows
                {
                    //Test login with data
                    PerformTestLogin();

                    return;
                }
                else
                {
                    GTGlobals.CurrentUser = null;
                    GTAppUtil.SetUserName(Environment.UserName);
                }

            }

            // Reached when authentication did not change or the provider is Windows.
            SaveDb();
        }

        protected override void StartSyncCmd()
        {
            GTMessenger.Send(new GTForceSynchronizationMessage());
        }

        private void PerformTestLogin()
        {
            // The dialog's callback carries the result: null means it was cancelled, and nothing
            // is saved.
            GTMessenger.Send(new GTShowLoginMessage("Login_Title", "Login_Text",
                        new LoginDialogSettings
                        {
                            ColorScheme = App.Wnd.MetroDialogOptions.ColorScheme,
                            DialogResultOnCancel = MessageDialogResult.Canceled,
                            InitialUsername = string.Empty,
                            EnablePasswordPreview = false,
                            OwnerCanCloseWithDialog = true,
                            RememberCheckBoxVisibility = System.Windows.Visibility.Collapsed,
                            DefaultButtonFocus = MessageDialogResult.Affirmative,
                            UsernameCharacterCasing = System.Windows.Controls.CharacterCasing.Normal,
                            NegativeButtonVisibility = System.Windows.Visibility.Visible,
                            NegativeButtonText = GTLangUtil.GetTranslation("Global_Cancel")
                        },
                        (ret) =>
                        {
                            if (ret == null) return;
                            // The requester is stored globally, so it stays the active one after
                            // the test whatever the result.
                            GTGlobals.CustomAuthRequester = new GTCustomAuthRequester(ret.Username, ret.Password);

                            var response = GTGlobals.CustomAuthRequester.ExecuteLogin();

                            // Only the response "1" counts as success; any other goes to
                            // HandleTestLoginFailed, which may still save with success set to
                            // false.
                            if (response != "1")
                            {
                                HandleTestLoginFailed(ret, response);

                                return;
                            }

                            StartSaveDb(ret);
                        }));
        }

        private void HandleTestLoginFailed(LoginDialogData login, string response)
        {
            // Example: "2" shows the offline text, "0" the wrong name or password text, and any
            // other response is shown as it came back.
            var authResult =
                response == "2" ? GTLangUtil.GetTranslation("Login_Error_Offline") :
                response == "0" ? GTLangUtil.GetTranslation("Login_Error_WrongUsernamePw") : response;

            GTMessenger.Send(new GTAskUserMessage("Login_Failed_Title", "Login_Failed_Save"
                , null, authResult, MessageDialogStyle.AffirmativeAndNegative,
                ret =>
                {
                    // Saving despite the failed login records the user with success set to false.
                    if (ret == MessageDialogResult.Affirmative)
                        StartSaveDb(login, false);
                }, GTAskUserMessage.YesNoDialogSettings));
        }

        private void SaveDb()
        {
            // The result comes back through the message's callback: on success Save is disabled,
            // AuthChanged is reset, and closing the confirmation starts project validation on a
            // new thread; on failure the error text is shown and Save is left as it was.
            GTMessenger.Send(new GTSaveDatabaseMessage((result, error) =>
            {
                if (result)
                {
                    _saveItem.IsEnabled = false;
                    GTGlobals.AuthChanged = false;
                    GTMessenger.Send(new GTAskUserMessage("Dialog_SavingDataBase", "Dialog_SavingDataBaseSucc", MessageDialogStyle.Affirmative,
                                             _ => new Thread(GTCommMainSender.SendValidateProjectsStarter).Start(), GTAskUserMessage.OkCancelDialogSettings));
                }
                else
                {
                    GTMessenger.Send(new GTAskUserMessage("Dialog_SavingDataBaseError", "Global_Empty", null, error, MessageDialogStyle.Affirmative,
                        GTAskUserMessage.OkCancelDialogSettings));
                }
            }));
        }

        private void StartSaveDb(LoginDialogData login, bool success=true)
        {
            // The current user's name wins over the typed login name, but the password stored is
            // always the typed one.
            GTAppUtil.SetUserName(GTGlobals.CurrentUser?.Name ?? login.Username);
            GTAppUtil.SetPasswordEncrypted(login.Password);
            GTGlobals.GardenorConfig.SaveLastUsedUser(login.Username, success);


            AddToAdminRole();

            //Save DataBase
            SaveDb();
        }

        private static void AddToAdminRole()
        {
            var user = GTGlobals.CurrentUser;
            // Without a current user nothing is added to the admin role.
            if (user == null)
                    return;

            var dbUser = GTDataBase.GetInstance().GetUserByName(user.Name);

            // An existing database user's id is used; otherwise a new user entry is saved from the
            // current user's details (locked when Locked is Yes) and the returned id is used.
            var userId = dbUser?.IntUserId ??
                         GTDataBase.GetInstance().SaveUser(new GTSimpleGroupEntryDto(
                user.Name, user.Name, user.AlternateUserName1, user.FullName, "", user.Email,
                user.Locked == GTYesNo.Yes, false, GTGroupType.User, 0L, -1L, "")).Id;
            GTDataBase.GetInstance().AddNamedUserToAdmin(userId);
        }

        /// <summary>
        /// The menu's entries: the start page with the configuration's tree, saving, and the
        /// configurator's pages; the tree's entries open their pages, those without a page of
        /// their own (README) open nothing.
        /// </summary>
        private void CreateMenuItems()
        {
            // Main carries a GardenorMainPage instance, which CreateTree's welcome lookup
            // requires.
            Menu.Add(new GTMenuItem
            {
                Caption = GTMenuTypes.Main.Caption, LabelLangKey = "Wizard_Welcome", Label = GTLangUtil.GetTranslation("Wizard_Welcome"),
                Icon = new MahApps.Metro.IconPacks.PackIconEntypo { Kind = MahApps.Metro.IconPacks.PackIconEntypoKind.Home },
                NavigationDestination = new Uri("Shared/UI/Pages/GardenorMainPage.xaml", UriKind.Relative), PageToOpen = new GardenorMainPage()
            });
            Menu.Add(new GTMenuItem
            {
                Caption = GTMenuTypes.Save.Caption, LabelLangKey = "Menu_Save", Label = GTLangUtil.GetTranslation("Menu_Save"),
                Icon = new MahApps.Metro.IconPacks.PackIconEntypo { Kind = MahApps.Metro.IconPacks.PackIconEntypoKind.Archive },
                Command = new GTDelegateCommand(SaveCmd)
            });
            // These six entries get no Caption, so no caption lookup matches them; they only
            // navigate.
            foreach (var (key, page) in new[]
                     {
                         ("Menu_GlobalConfig", "GTConfigGlobal"), ("Menu_Groups", "GTConfigGroups"), ("Menu_Units", "GTOrgChart"),
                         ("Menu_Projects", "JalleMexUi"), ("Menu_Grouping", "GTGroupingUI"), ("Menu_SyncServers", "GTSyncServers")
                     })
                Menu.Add(new GTMenuItem
                {
                    LabelLangKey = key, Label = GTLangUtil.GetTranslation(key),
                    NavigationDestination = new Uri("Configurator/UI/" + page + ".xaml", UriKind.Relative)
                });
            MenuItemList.AddRange(Menu);
            // Hidden entries that CreateTree finds by caption; they go only into MenuItemList, not
            // into Menu.
            foreach (var type in new[]
                     {
                         GTMenuTypes.ViewConfig, GTMenuTypes.SearchConfig, GTMenuTypes.Weights, GTMenuTypes.Log, GTMenuTypes.ComputerGroup,
                         GTMenuTypes.DbUpdate, GTMenuTypes.Authentication, GTMenuTypes.SchedMessage, GTMenuTypes.Users,
                         GTMenuTypes.OpenOther, GTMenuTypes.License
                     })
            {
                // Five types get a page; ViewConfig, SearchConfig, Weights, Log, DbUpdate and
                // SchedMessage get null, so their tree entries have neither page nor destination.
                var page = type == GTMenuTypes.ComputerGroup ? new Uri("Configurator/UI/GTConfigGroups.xaml", UriKind.Relative)
                    : type == GTMenuTypes.Users ? new Uri("Shared/UI/Pages/Users/GTUsersPage.xaml", UriKind.Relative)
                    : type == GTMenuTypes.Authentication ? new Uri("Shared/UI/Pages/Authentication/GTAuthenticationPage.xaml", UriKind.Relative)
                    : type == GTMenuTypes.License ? new Uri("Shared/UI/Pages/License/GTLicensePage.xaml", UriKind.Relative)
                    : type == GTMenuTypes.OpenOther ? new Uri("Shared/UI/Pages/UpdateSourceFile/GTOpenOtherConfigPage.xaml", UriKind.Relative)
                    : null;
                MenuItemList.Add(new GTMenuItem { Caption = type.Caption, PageToOpen = page, NavigationDestination = page });
            }
        }

        public void AddSettingMenu(GTMenuIconItem item)
        {
            try
            {
                // Replaces the entry tagged SettingsMenu in place; if there is none, First throws
                // and the catch appends the item instead.
                MahApps.Metro.Controls.HamburgerMenuItem settings = OptionsMenu.First(x => object.Equals(x.Tag, "SettingsMenu"));

                var index = OptionsMenu.IndexOf(settings);

                OptionsMenu[index] = item;
            }
            catch
            {
                OptionsMenu.Add(item);
                // Only an appended item is added to MenuItemList; a replacement leaves
                // MenuItemList unchanged.
                MenuItemList.Add(item);
            }

        }
    }
}
