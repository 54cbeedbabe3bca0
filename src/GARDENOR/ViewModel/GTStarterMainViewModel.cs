/*
 * Holds the starter window's menu state and answers its menu commands. The constructor fills
 * OptionsMenu and MenuItemList with a user entry and a settings entry, then subscribes to two
 * messenger notifications. When the projects load, the user entry in slot 0 is rebuilt on the UI
 * thread. When the app definition is built, a messages entry is added or replaced, and its look
 * depends on the alert counts. RefreshCmd goes through SendDatabaseSelected, which sets
 * _projectLoadSend until the receiver calls back ThrottleReload, so a second refresh is dropped
 * while one is still outstanding.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GARDENOR.Shared.DB;
using MahApps.Metro.Controls;
using MahApps.Metro.IconPacks;
using PostSharp.Patterns.Model;
using Shared;
using Shared.AppStatus;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Shared.UI;
using Shared.Util;
using Shared.ViewModel;
using Shared.i18n;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public class GTStarterMainViewModel : GTGenericMainViewModel
    {
        private const string MenuUserMessages = "Menu_UserMessages";
        private const string MenuUserMessagesTooltip = "Menu_UserMessages_Tooltip";

        /// <summary>
        /// Shared by every messages entry that SetMessageMenuItem builds; invoking it runs
        /// OpenAdminMessagesCmd.
        /// </summary>
        private readonly global::Shared.ViewModel.GTDelegateCommand _openMessage;

        /// <summary>
        /// True while a database-selected message is outstanding. ThrottleReload, which is handed
        /// to that message as a callback, clears it, and so does a failed send.
        /// </summary>
        private bool _projectLoadSend;

        /// <summary>
        /// The option entries: the user (refreshed at every login, when the projects load), the
        /// settings and, once the projects are built, the messages.
        /// </summary>
        public GTStarterMainViewModel()
        {
            _openMessage = new global::Shared.ViewModel.GTDelegateCommand(OpenAdminMessagesCmd);
            // The messages entry does not exist until this notification arrives, so the menu
            // starts with only the user and settings entries.
            GTMessenger.Register<GTAppDefinitionBuildedMessage>(this, SetMessageMenuItem);
            // Every project load rebuilds the user entry, re-reading the database and the picture
            // file, and hands the menu edit to CheckBeginInvokeOnUI.
            GTMessenger.Register<GTLoadProjectsMessage>(this, (r, m) => GTDispatcherHelper.CheckBeginInvokeOnUI(() => AddUserImage(CreateUserItem())));
            // The user's entry is listed in both lists, so that they keep the same order; it takes
            // slot 0, which AddUserImage replaces at every login.
            var userItem = CreateUserItem();
            OptionsMenu.Add(userItem);
            MenuItemList.Add(userItem);
            // At this point no entry carries the "SettingsMenu" tag, so AddSettingMenu falls into
            // its catch and appends the entry to both lists after the user entry.
            AddSettingMenu(new global::Shared.ViewModel.GTMenuIconItem
            {
                Icon = new PackIconMaterialLight { Kind = PackIconMaterialLightKind.Cog },
                Label = GTLangUtil.GetTranslation("Menu_Settings"),
                ToolTip = GTLangUtil.GetTranslation("Menu_Settings_Tooltip"),
                LabelLangKey = "Menu_Settings",
                ToolTipLangKey = "Menu_Settings_Tooltip",
                Ui = new global::GARDENOR.Starter.UI.GTStarterSettingsMenu(this),
                Tag = "SettingsMenu"
            });
        }

        protected override void OpenAboutCmd()
        {
            GTAbout about = new GTAbout();
            // The about view opens as a flyout at the top, with its ShowBrowser member passed
            // along to the flyout message.
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, about, about.ShowBrowser));
        }

        protected override void OpenAdminMessagesCmd()
        {
            // Shows the alerts, then recounts them so the badge matches.
            ShowUserAlertMsg();
        }

        protected override void OpenLogFileCmd()
        {
            GTAbstractMainViewModel.OpenLogFile();
        }

        protected override void OpenSyncLogFileCmd()
        {
            // The sync log is opened only if it exists in the user home; if it is missing, nothing
            // happens.
            if (File.Exists(Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.SyncLogfileName)))
                Process.Start(Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.SyncLogfileName));
        }

        protected override void OpenTheOther()
        {
            // Users without the configurator right get no new process.
            if (!GTGlobals.UserRights.CanEnterProjectConfigurator)
                return;

            Logger.Info("Starting with command {0} and args {1}", GTAppUtil.GetExecutable(GTAppUtil.GetRootDir()),
                        GTAbstractGlobals.CmdArgs.CommandArgsToString(false, 0) + " -gardenor:admin");
            // A paused sync is passed on to the new process as an extra switch; otherwise an empty
            // string is appended.
            string noSync = GTGlobals.AppStatus.Contains(GTAppStates.SyncPaused) ? "-gardenor:noSync" : string.Empty;
            // Starts another instance of the same executable with the current arguments plus the
            // admin switch.
            ProcessStartInfo cmdProc = new ProcessStartInfo(GTAppUtil.GetExecutable(GTAppUtil.GetRootDir()))
            { Arguments = GTAbstractGlobals.CmdArgs.CommandArgsToString(false, -1) + " -gardenor:admin " + noSync };
            Process.Start(cmdProc);
        }

        protected override void PauseResumeSyncCmd()
        {
            // Works as a toggle on the SyncPaused state: when paused, it leaves construction mode,
            // and otherwise it enters it.
            if (GTGlobals.AppStatus.Contains(GTAppStates.SyncPaused))
                LeaveConstructionModeAsync().ConfigureAwait(false);
            else
                GTAbstractMainViewModel.EnterConstructionMode();
        }

        protected override void RefreshCmd()
        {
            // Refreshing only sends the database-selected message, which is gated by
            // _projectLoadSend.
            GTDispatcherHelper.CheckBeginInvokeOnUI(SendDatabaseSelected);
        }

        protected override void SaveCmd()
        {
        }

        protected override void StartSyncCmd()
        {
            GTMessenger.Send(new GTForceSynchronizationMessage());
        }

        public void AddSettingMenu(global::Shared.ViewModel.GTMenuIconItem item)
        {
            try
            {
                // First throws when no entry has the tag, and the catch then appends the item to
                // both lists instead.
                HamburgerMenuItem settingsItem = OptionsMenu.First(x => Equals(x.Tag, "SettingsMenu"));
                int settingsIndex = OptionsMenu.IndexOf(settingsItem);
                // A found entry is replaced in place in OptionsMenu only.
                OptionsMenu[settingsIndex] = item;
            }
            catch
            {
                OptionsMenu.Add(item);
                MenuItemList.Add(item);
            }
        }

        public void ThrottleReload()
        {
            // Reopens the gate in SendDatabaseSelected so the next refresh sends again.
            _projectLoadSend = false;
        }

        /// <summary>
        /// The user's entry: login name, short, alias and long name from the database, and the
        /// user's picture from the user data folder where there is one.
        /// </summary>
        private static global::Shared.ViewModel.GTMenuIconItem CreateUserItem()
        {
            // The same login name keys both the database lookup and the picture file; for login
            // name x, the picture path is x.png in the user data folder.
            string userName = GTAppUtil.GetUserName();
            var user = GTDataBase.GetInstance().GetUserByName(userName);
            string image = Path.Combine(GTAppUtil.GetUserData(), userName + ".png");
            return new global::Shared.ViewModel.GTMenuIconItem
            {
                // The label falls back to the login name when no user row is found or its long
                // alias is null.
                Icon = new PackIconMaterial { Kind = PackIconMaterialKind.Account },
                Label = user?.TxtElrotraAliasLong ?? userName,
                Ui = new global::GARDENOR.Starter.UI.GTUserMenuItem(
                    new[] { userName, user?.TxtElrotraAliasShort, user?.TxtElrotraAlias, user?.TxtElrotraAliasLong },
                    File.Exists(image) ? image : null),
                Tag = "User"
            };
        }

        internal void AddUserImage(HamburgerMenuItem item)
        {
            // Slot 0 is replaced only if it holds one of the three menu item kinds checked;
            // otherwise the new item is inserted ahead of everything else.
            HamburgerMenuItem hmItem = OptionsMenu[0];
            if (hmItem is global::Shared.ViewModel.GTMenuIconItemDropDown || hmItem is global::Shared.ViewModel.GTMenuImageItem || hmItem is global::Shared.ViewModel.GTMenuIconItem)
                OptionsMenu[0] = item;
            else
                OptionsMenu.Insert(0, item);
        }

        private void SendDatabaseSelected()
        {
            if (_projectLoadSend)
                return;

            try
            {
                _projectLoadSend = true;
                // Blocks the calling thread for 300 ms before the message is built.
                System.Threading.Thread.Sleep(300);
                // DatabasePath is split into its folder and file name, and ThrottleReload goes
                // along so the receiver can clear the flag.
                GTDbSelectedMessage msg = new GTDbSelectedMessage(Path.GetDirectoryName(GTDataBase.GetInstance().DatabasePath), Path.GetFileName(GTDataBase.GetInstance().DatabasePath), ThrottleReload);
                GTMessenger.Send(msg);
            }
            catch
            {
                // A failed send clears the flag, so the next refresh tries again.
                _projectLoadSend = false;
                Logger.Info("Sending the database selected message failed; it is sent again on the next refresh.");
            }
        }

        private void SetMessageMenuItem(object recipient, GTAppDefinitionBuildedMessage obj)
        {
            // Adapts the messenger's two-argument handler signature to the parameterless refresh.
            SetMessageMenuItem();
        }

        private void SetMessageMenuItem()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // The request object is read back after Send for its Count and UnreadCount.
                GTRequestAlertMessageCount msgCnt = new GTRequestAlertMessageCount();
                GTMessenger.Send(msgCnt);
                int index;
                try
                {
                    // Finds the current messages entry. When there is none, First throws and index
                    // becomes -1.
                    HamburgerMenuItem settingsItem = OptionsMenu.First(x => Equals(x.Tag, "Messages"));
                    index = OptionsMenu.IndexOf(settingsItem);
                }
                catch
                {
                    index = -1;
                }

                // There are three looks. With no messages at all, the entry is plain. With unread
                // ones, it gets a red badge. Otherwise it gets a grey badge. Both badges show the
                // total count: Count 5 with UnreadCount 2 gives a red "5", and Count 5 with
                // UnreadCount 0 gives a grey "5".
                if (msgCnt.Count == 0 && msgCnt.UnreadCount == 0)
                {
                    global::Shared.ViewModel.GTStandardMenuItem msg = new global::Shared.ViewModel.GTStandardMenuItem
                    {
                        Icon = new PackIconFontAwesome { Kind = PackIconFontAwesomeKind.EnvelopeRegular },
                        Label = GTLangUtil.GetTranslation(MenuUserMessages),
                        ToolTip = GTLangUtil.GetTranslation(MenuUserMessagesTooltip),
                        LabelLangKey = MenuUserMessages,
                        ToolTipLangKey = MenuUserMessagesTooltip,
                        Command = _openMessage,
                        Tag = "Messages"
                    };
                    // With no entry found, index is -1 and the entry is appended to both lists;
                    // otherwise the same index is overwritten in both.
                    if (index < 1)
                    {
                        OptionsMenu.Add(msg);
                        MenuItemList.Add(msg);
                    }
                    else
                    {
                        OptionsMenu[index] = msg;
                        MenuItemList[index] = msg;
                    }
                }
                else if (msgCnt.UnreadCount > 0)
                {
                    global::Shared.ViewModel.GTBadgedStandardMenuItem msg = new global::Shared.ViewModel.GTBadgedStandardMenuItem
                    {
                        Icon = new PackIconFontAwesome { Kind = PackIconFontAwesomeKind.EnvelopeRegular },
                        Label = GTLangUtil.GetTranslation(MenuUserMessages),
                        ToolTip = GTLangUtil.GetTranslation(MenuUserMessagesTooltip),
                        LabelLangKey = MenuUserMessages,
                        ToolTipLangKey = MenuUserMessagesTooltip,
                        Command = _openMessage,
                        Tag = "Messages",
                        BadgeValue = msgCnt.Count.ToString(),
                        BadgeColor = new SolidColorBrush(Color.FromArgb(255, 255, 0, 26))
                    };
                    if (index < 1)
                    {
                        OptionsMenu.Add(msg);
                        MenuItemList.Add(msg);
                    }
                    else
                    {
                        OptionsMenu[index] = msg;
                        MenuItemList[index] = msg;
                    }
                }
                else
                {
                    global::Shared.ViewModel.GTBadgedStandardMenuItem msg = new global::Shared.ViewModel.GTBadgedStandardMenuItem
                    {
                        Icon = new PackIconFontAwesome { Kind = PackIconFontAwesomeKind.EnvelopeRegular },
                        Label = GTLangUtil.GetTranslation(MenuUserMessages),
                        ToolTip = GTLangUtil.GetTranslation(MenuUserMessagesTooltip),
                        LabelLangKey = MenuUserMessages,
                        ToolTipLangKey = MenuUserMessagesTooltip,
                        Command = _openMessage,
                        Tag = "Messages",
                        BadgeValue = msgCnt.Count.ToString(),
                        BadgeColor = (SolidColorBrush)Application.Current.FindResource("MahApps.Brushes.Gray6")
                    };
                    if (index < 1)
                    {
                        OptionsMenu.Add(msg);
                        MenuItemList.Add(msg);
                    }
                    else
                    {
                        OptionsMenu[index] = msg;
                        MenuItemList[index] = msg;
                    }
                }
            });
        }

        private void ShowUserAlertMsg()
        {
            // Shows the alerts first, then rebuilds the messages entry so its badge reflects the
            // new counts.
            GTMessenger.Send(new GTShowUserAlertMessage());
            SetMessageMenuItem();
        }
    }
}
