/*
 * Code-behind for a WPF view that lists users as cards or as a sortable, filterable list and
 * routes edits, deletes and flyouts to the shared user view model. Messenger notifications and the
 * constructor trigger a reload through the dispatcher. The reload fetches group data and then
 * reloads all users into the view model taken from the IoC container. Requesting users from an
 * external auth provider runs in this order: log in, create shadow users in the database, then
 * merge each one into the view model on the UI thread and save it. Two flags, one static, keep
 * change events raised during loading from being saved.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Database.Model.Templates.System;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Messages;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using Microsoft.Win32;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.IconPacks;
using NLog;
using PostSharp.Patterns.Threading;
using Shared.Const;
using Shared.DB;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using CommunityToolkit.Mvvm.DependencyInjection;
using Shared.AppStatus;
using Shared.Extensions;
using Shared.Util;
using Path = System.IO.Path;

namespace GARDENOR.Configurator.UI.Controls {
    public partial class GTAllUserGrid {
        /// <summary>
        /// Shared class-level logger, used only when copying a user image fails.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Config key under which the chosen layout ("card" or "list") is stored, so the next
        /// instance of the control opens in the same layout.
        /// </summary>
        private const string UserViewKey = "userView";
        private const string UserViewValueCard = "card";
        private const string UserViewValueList = "list";

        /// <summary>
        /// Static, so it is shared by every instance of this control. FetchData sets it to false
        /// while data reloads so that Save ignores the binding events this raises.
        /// </summary>
        private static bool _isInit;
        /// <summary>
        /// Direction and header of the last column sort; ColumnHeader_Click reads them to decide
        /// whether a click flips the order or starts again at ascending.
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        private GridViewColumnHeader _lastHeader;
        /// <summary>
        /// Set by UserList_OnLoaded; until then Save returns early.
        /// </summary>
        private bool _userListLoaded;

        #region init

        public GTAllUserGrid() {
            InitializeComponent();

            _userListLoaded = false;
            // Both registrations lead to a reload. XML imports go through the filtering overload,
            // so only user imports trigger one.
            GTMessenger.Register<GTDatabaseLoaded>(this, LoadUserGroup);
            GTMessenger.Register<GTXmlImportedMsg>(this, LoadUserGroup);
            // The direct call passes obj as null, so it runs even though the control is not loaded
            // yet; messenger calls pass a message and are skipped while the control is unloaded.
            LoadUserGroup();

            GTMessenger.Send(new GTHelpBrowseMessage("res_user.html"));

            // Falls back to the card layout when nothing is stored.
            var value = GTGlobals.Config.Get(UserViewKey, UserViewValueCard);
            ChangeVisibility(value);

            // The request button is hidden only when system environment 1 reports the "Windows
            // User" auth provider; a missing environment leaves it visible.
            RequestButton.Visibility = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1)?.AuthProvider ==
                                       "Windows User"
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        /// <summary>
        /// The comparison ignores case, and any value other than "card" selects the list. Null is
        /// passed as sender and args because the handlers do not read them.
        /// </summary>
        private void ChangeVisibility(string userView) {
            if (string.Equals(userView, UserViewValueCard, StringComparison.OrdinalIgnoreCase))
                SelectCards(null, null);
            else
                SelectList(null, null);
        }

        private void LoadUserGroup(object recipient, GTXmlImportedMsg obj) {
            if (!obj.IsUserImport)
                return;

            LoadUserGroup();
        }

        /// <summary>
        /// Runs on the UI thread. A non-null obj means the call came from the messenger, and that
        /// is ignored while the control is not loaded. FetchData runs before the user list is
        /// reloaded.
        /// </summary>
        private void LoadUserGroup(object recipient = null, object obj = null) {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
                if (obj != null && !IsLoaded) return;

                FetchData();

                Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.LoadAllUsers(true);
            });
        }

        #endregion

        #region Login + User Request

        /// <summary>
        /// Callback of the login dialog; a null result ends here without creating a requester.
        /// </summary>
        private void HandleLoginResult(LoginDialogData login) {
            if (login == null)
                return;

            GTGlobals.CustomAuthRequester = new GTCustomAuthRequester(login.Username, login.Password);
            var loginResult = GTGlobals.CustomAuthRequester.ExecuteLogin();

            // The requester answers with a string code: "1" is success, "2" maps to the offline
            // text, "0" to wrong credentials, and any other string is shown to the user as it is.
            if (loginResult != "1") {
                var description = loginResult switch {
                    "2" => GTLangUtil.GetTranslation("Login_Error_Offline"),
                    "0" => GTLangUtil.GetTranslation("Login_Error_WrongUsernamePw"),
                    _ => loginResult
                };

                GTMessenger.Send(new GTAskUserMessage("Global_Error", "Login_Failed_General", null, description));
                // Cleared on failure so that the next RequestUsers opens the login dialog again
                // instead of reusing bad credentials.
                GTGlobals.CustomAuthRequester = null;
                return;
            }

            // The display name prefers the current user's name and falls back to the typed
            // username.
            GTAppUtil.SetUserName(GTGlobals.CurrentUser?.Name ?? login.Username);
            GTAppUtil.SetPasswordEncrypted(login.Password);
            GTGlobals.GardenorConfig.SaveLastUsedUser(login.Username);
            GTGlobals.AuthChanged = false;
            // Retried now that CustomAuthRequester is set, so RequestUsers goes past the login
            // branch and fetches the users.
            RequestUsers(null, null);
        }

        /// <summary>
        /// Shows a login dialog with an empty username, no remember checkbox and a cancel button,
        /// and hands the result to HandleLoginResult.
        /// </summary>
        private void DoLogin() {
            GTMessenger.Send(new GTShowLoginMessage("Login_Title", "Login_Text", new LoginDialogSettings {
                ColorScheme = App.Wnd.MetroDialogOptions.ColorScheme,
                DialogResultOnCancel = MessageDialogResult.Canceled,
                InitialUsername = string.Empty,
                EnablePasswordPreview = false,
                OwnerCanCloseWithDialog = true,
                RememberCheckBoxVisibility = Visibility.Collapsed,
                DefaultButtonFocus = MessageDialogResult.Affirmative,
                UsernameCharacterCasing = CharacterCasing.Normal,
                NegativeButtonVisibility = Visibility.Visible,
                NegativeButtonText = GTLangUtil.GetTranslation("Global_Cancel")
            }, HandleLoginResult));
        }

        /// <summary>
        /// Logs in first when there is no requester, and the login path calls this method again on
        /// success. Otherwise it fetches all users inside a progress dialog.
        /// </summary>
        private void RequestUsers(object sender, RoutedEventArgs e) {
            if (GTGlobals.CustomAuthRequester == null) {
                DoLogin();
                return;
            }

            var vm = Ioc.Default.GetService<GTUserGroupEntryViewModel>();
            if (vm == null) return;

            GTMessenger.Send(new GTOpenProgressDialogMessage(GTShowMessageConst.None,
                GTLangUtil.GetTranslation("Dialog_Update_PleaseWait"),
                GTLangUtil.GetTranslation("Request_Users"),
                () => {
                    // Each user is first written as a shadow custom user in the database and then
                    // merged into the view model. The progress dialog is closed only after the
                    // whole list has been processed.
                    var userList = GTGlobals.CustomAuthRequester.GetAllUsers();
                    foreach (var user in userList) {
                        GTDataBase.GetInstance().CreateShadowCustomUser(user);
                        SaveUserItems(user, vm);
                    }

                    GTMessenger.Send(new GTCloseProgressDialogMessage(GTShowMessageConst.None, null));
                }));
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs on the UI thread because it changes the view model collection. The entry is first
        /// matched by name; otherwise the unsaved entry with Id 0 is reused, and a new entry is
        /// added only when neither exists.
        /// </summary>
        [Dispatched]
        private void SaveUserItems(GTShadowCustomUserEntity user, GTUserGroupEntryViewModel vm) => GTDispatcherHelper.InvokeOnUI(() => {
            var entry = vm.FirstOrDefault(x => x.Name == user.Name) ??
                        vm.FirstOrDefault(x => x.Id == 0L);

            if (entry == null) {
                entry = new GTSimpleGroupEntryDto(user.Name, user.Name, user.AlternateUserName1,
                    user.FullName, "", user.Email, false, false, GTGroupType.User, 0L, -1L, "");
                vm.Add(entry);
            }
            else {
                entry.Name = user.Name;
                entry.Alias = user.Name;
                entry.AliasShort = user.AlternateUserName1;
                entry.AliasLong = user.FullName;
                entry.Email = user.Email;
            }

            // Saves by the entry's Id, which is 0 when the placeholder was reused or a new entry
            // was created.
            vm.OnSave(entry.Id);
        });

        /// <summary>
        /// Both layout handlers switch visibility and persist the choice under UserViewKey.
        /// </summary>
        private void SelectList(object sender, RoutedEventArgs e) {
            ListButton.IsChecked = true;
            ListView.Visibility = Visibility.Visible;
            CardView.Visibility = Visibility.Collapsed;

            GTGlobals.Config.Set(UserViewKey, UserViewValueList);
        }

        private void SelectCards(object sender, RoutedEventArgs e) {
            CardButton.IsChecked = true;
            ListView.Visibility = Visibility.Collapsed;
            CardView.Visibility = Visibility.Visible;

            GTGlobals.Config.Set(UserViewKey, UserViewValueCard);
        }

        /// <summary>
        /// Filtering starts at three characters; shorter text removes any filter so every user
        /// shows again.
        /// </summary>
        private void FilterUser(object sender, TextChangedEventArgs e) {
            if (UserList == null) return;

            var view = CollectionViewSource.GetDefaultView(UserList.ItemsSource);
            if (FilterBox.Text.Length < 3) {
                if (view.Filter != null)
                    view.Filter = null;
                return;
            }

            var filter = FilterBox.Text;
            if (filter == "" && view.Filter != null)
                view.Filter = null;
            else if (filter != "")
                view.Filter = o => {
                    var user = o as GTSimpleGroupEntryDto;
                    return user != null
                           && (FieldContains(user.Name, filter)
                               || FieldContains(user.Email, filter)
                               || FieldContains(user.Alias, filter)
                               || FieldContains(user.AliasLong, filter)
                               || FieldContains(user.AliasShort, filter));
                };
        }

        /// <summary>
        /// Compares the upper-cased text of both strings; a null field counts as no match.
        /// </summary>
        private static bool FieldContains(string fieldText, string filter) {
            return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
        }

        /// <summary>
        /// The clicked element's Tag gives the target file name without extension, and its
        /// DataContext gives the user's server directory, which is created if needed.
        /// </summary>
        private void UploadImage(object sender, MouseButtonEventArgs e) {
            if (!(sender is FrameworkElement fe))
                return;

            var targetFile = fe.Tag as string;
            var destFileName = string.Empty;

            if (!(fe.DataContext is GTSimpleGroupEntryDto ctx))
                return;

            try {
                Directory.CreateDirectory(ctx.ServerUserDir);

                var fileDialog = new OpenFileDialog {
                    InitialDirectory = ctx.ServerUserDir,
                    Filter = "Image files (*.jpg, *.jpeg, *.png, *gif, *.svg) | *.jpg; *.jpeg; *.png; *.gif; *.svg"
                };

                if (fileDialog.ShowDialog() != true)
                    return;

                var chosenFile = fileDialog.FileName;
                var chosenDirPath = Path.GetFullPath(GTPathUtil.GetParentDirectory(chosenFile));
                var expectedDirPath = Path.GetFullPath(ctx.ServerUserDir);
                // A file picked from inside the user's own directory is ignored and nothing is
                // copied.
                if (string.Equals(chosenDirPath, expectedDirPath, StringComparison.OrdinalIgnoreCase))
                    return;

                // The chosen extension is kept, so Tag "jdoe" with "photo.png" becomes "jdoe.png"
                // in ServerUserDir.
                destFileName = Path.Combine(ctx.ServerUserDir, targetFile + Path.GetExtension(chosenFile));
                if (File.Exists(destFileName)) {
                    // An existing file is overwritten only after the user confirms in the yes/no
                    // dialog.
                    GTMessenger.Send(new GTAskUserMessage("Dialog_File_Already_Exists",
                        "Dialog_File_Already_Exists_Overwrite", MessageDialogStyle.AffirmativeAndNegative, ret => {
                            if (ret != MessageDialogResult.Affirmative)
                                return;

                            File.Copy(chosenFile, destFileName, true);
                            chosenFile = destFileName;
                        }, GTAskUserMessage.YesNoDialogSettings));
                }
                else {
                    File.Copy(chosenFile, destFileName, true);
                }
            }
            catch (Exception ex) {
                MessageBox.Show("Can not upload user image " + destFileName + " to " + ctx.ServerUserDir);
                Logger.Error("Can not upload user image {0}", destFileName);
                Logger.Debug(ex);
            }
        }

        /// <summary>
        /// Clears every selection right away, so the list box never keeps a selected item.
        /// </summary>
        private void ResetSelection(object sender, SelectionChangedEventArgs e) {
            if (sender is ListBox lb)
                lb.UnselectAll();
        }

        private void EditOrCreate(object sender, MouseButtonEventArgs e) {
            if (!(sender is ContentControl fe))
                return;

            // No editing while the app is in admin read-only state.
            if (GTGlobals.AppStatus.Contains(GTAppStates.AdminReadOnly))
                return;

            var dto = fe.DataContext as GTSimpleGroupEntryDto;
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true,
                new GTEditUserFlyOut(dto)));
        }

        /// <summary>
        /// Tag holds the user id as a boxed long. Id 0 is the unsaved placeholder entry, so no
        /// projects flyout opens for it.
        /// </summary>
        private void ShowUserProjects(object sender, MouseButtonEventArgs e) {
            if (!(sender is FrameworkElement fe))
                return;

            var dto = (long)fe.Tag;
            if (dto == 0)
                return;

            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTUserProjectDetails(dto)));
        }

        /// <summary>
        /// Same id rule as ShowUserProjects, but this one opens the rights flyout.
        /// </summary>
        private void ShowUserRights(object sender, MouseButtonEventArgs e) {
            if (!(sender is FrameworkElement fe))
                return;

            var dto = (long)fe.Tag;
            if (dto == 0)
                return;

            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTUserRightDetails(dto)));
        }

        /// <summary>
        /// Skips events until the list is loaded and no reload is running.
        /// </summary>
        private void Save(object sender, RoutedEventArgs e) {
            if (!_userListLoaded || !_isInit)
                return;

            // Unfocused text boxes and checkboxes, and combo boxes whose dropdown is closed, are
            // skipped, so only edits by the user are saved.
            if (sender is TextBox {IsFocused: false}
                || sender is CheckBox {IsFocused: false}
                || sender is ComboBox {IsDropDownOpen: false})
                return;

            if (!(sender is Control {DataContext: GTSimpleGroupEntryDto ctx}))
                return;

            if (ctx.Name.IsEmpty())
                return;

            // The group is resolved by name without regard to case. When no group matches, First
            // throws, the exception is swallowed, and the id stays -1.
            var gid = -1L;
            try {
                gid = GTDataBase.GetInstance().GetAllUserGroup()
                    .First(x => string.Equals(x.TxtUserGroupName, ctx.GroupName, StringComparison.OrdinalIgnoreCase))
                    .IntUserGroupId;
            }
            catch {
            }

            if (ctx.GroupId != gid)
                ctx.GroupId = gid;

            Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.OnSave(ctx.Id);
        }

        /// <summary>
        /// New users are created by editing the placeholder entry with Id 0; when there is none,
        /// nothing opens.
        /// </summary>
        private void AddUser(object sender, RoutedEventArgs e) {
            var vm = UserCards?.ItemsSource as GTUserGroupEntryViewModel;
            var dto = vm?.FirstOrDefault(x => x.Id == 0L);
            if (dto == null)
                return;

            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTEditUserFlyOut(dto)));
        }

        /// <summary>
        /// The button Tag carries the user id; a missing id or "0" (the placeholder) is ignored.
        /// </summary>
        private void Delete(object sender, RoutedEventArgs e) {
            if (!(sender is Button btn) || btn.Tag == null || btn.Tag.ToString() == "0")
                return;

            var vm = Ioc.Default.GetService<GTUserGroupEntryViewModel>();
            var entry = vm?.First(x => x.Id.ToString() == btn.Tag.ToString());
            // Deletion happens only after the user confirms; the entry's display name, or an empty
            // string, fills the dialog text.
            GTMessenger.Send(new GTAskUserMessage("Dialog_Delete_User", "Dialog_Delete_User_Permanent",
                (object)null, entry?.DisplayName ?? string.Empty,
                MessageDialogStyle.AffirmativeAndNegative, ret => {
                    if (ret != MessageDialogResult.Affirmative)
                        return;

                    Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.OnDelete(int.Parse(btn.Tag.ToString()));
                }, GTAskUserMessage.YesNoDialogSettings));
        }

        /// <summary>
        /// Replaces any earlier sort with a single sort on the given property and refreshes the
        /// view.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction) {
            var dataView = CollectionViewSource.GetDefaultView(UserList.ItemsSource);

            dataView.SortDescriptions.Clear();
            var sd = new SortDescription(sortBy, direction);

            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }

        private void ColumnHeader_Click(object sender, RoutedEventArgs e) {
            if (!(e.OriginalSource is GridViewColumnHeader headerClicked))
                return;

            if (headerClicked.Role == GridViewColumnHeaderRole.Padding)
                return;

            // Clicking the same header again flips the direction; a different header starts at
            // ascending. For example, Name, then Name, then Email gives Ascending, Descending,
            // Ascending.
            var direction = headerClicked != _lastHeader
                ? ListSortDirection.Ascending
                : _lastDirection == ListSortDirection.Ascending
                    ? ListSortDirection.Descending
                    : ListSortDirection.Ascending;

            // The header Tag holds the property name to sort by.
            var header = headerClicked.Tag.ToString();
            Sort(header, direction);

            headerClicked.Column.HeaderTemplate = direction == ListSortDirection.Ascending
                ? Resources["HeaderTemplateArrowUp"] as DataTemplate
                : Resources["HeaderTemplateArrowDown"] as DataTemplate;

            // Only the current sort column shows an arrow; the previous header's template is
            // cleared.
            if (_lastHeader != null && _lastHeader != headerClicked)
                _lastHeader.Column.HeaderTemplate = null;

            _lastHeader = headerClicked;
            _lastDirection = direction;
        }

        /// <summary>
        /// Clears the static _isInit flag around the fetch so Save ignores binding events raised
        /// while data reloads. Because the flag is static, this applies to every instance of the
        /// control.
        /// </summary>
        private static void FetchData() {
            _isInit = false;

            var vm = Ioc.Default.GetService<GTAllUserGroupsViewModel>();
            vm?.FetchData();

            _isInit = true;
        }

        /// <summary>
        /// Save stays blocked until this handler has run.
        /// </summary>
        private void UserList_OnLoaded(object sender, RoutedEventArgs e) {
            _userListLoaded = true;
        }

        #endregion
    }
}
