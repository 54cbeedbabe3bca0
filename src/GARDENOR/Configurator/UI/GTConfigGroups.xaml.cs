/*
 * Shows a list of five group categories and, for the one picked, the matching editor:
 * authorization groups, all users, all computers, PSF keys or license servers. Picking an entry
 * sets _selectedType. LoadData then hides every side panel, shows the one for that type and puts a
 * fresh view into Datagrid. Create and delete handlers act through the panels' DataContext view
 * models, and each delete is first confirmed through a GTAskUserMessage sent via GTMessenger.
 * Messenger subscriptions reload on database load, re-sort on sort changes and rebuild the titles
 * on language change, while updating custom-auth groups first needs a login that creates a
 * GTCustomAuthRequester.
 */
using Database.Model;
using Database.Model.Templates.System;
using GARDENOR.Configurator.UI.Controls;
using GARDENOR.Configurator.UI.Controls.Ressources;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Messages;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Messages;
using Shared.Messages.Impl;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Application = System.Windows.Application;

namespace GARDENOR.Configurator.UI
{

    public partial class GTConfigGroups
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Backs the AllGroups list. The constructor fills it and LangChanged refills it in the
        /// same order, because LangChanged restores the selection by index.
        /// </summary>
        private readonly GTGroupViewModel _allUserGroupTypes = new GTGroupViewModel();
        /// <summary>
        /// Default view over CreoLicServerList.ItemsSource, taken once in the constructor so its
        /// sort descriptions stay attached. RefreshView calls Refresh on it to apply them again.
        /// </summary>
        private readonly CollectionView _licServerView;

        /// <summary>
        /// Same kind of sorted view for the PSF key list; LoadData also refreshes it whenever the
        /// PSF panel is shown with entries.
        /// </summary>
        private readonly CollectionView _psfView;
        /// <summary>
        /// Category last chosen in AllGroups; LoadData switches on it, and it keeps the enum's
        /// default value until the constructor sets AuthorizationGroup.
        /// </summary>
        private GTGroupType _selectedType;
        public GTConfigGroups()
        {
            InitializeComponent();
            Init(HelpBrowser);

            // Registered before the first LoadData, so a later database load reruns the panel
            // selection with whatever _selectedType is current then. The optional parameters let
            // the same method serve as handler and as a direct call.
            GTMessenger.Register<GTDatabaseLoaded>(this, LoadData);

            AllGroups.ItemsSource = _allUserGroupTypes;

            // The order of these entries must match the list in LangChanged, or restoring the
            // selection by index would land on a different category.
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_Authorization_Group_Title"), 1, true, null, GTGroupType.AuthorizationGroup));
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_AllUsers_Title"), 0, true, null, GTGroupType.AllUsers));
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_AllComputer_Title"), 1, true, null, GTGroupType.AllComputer));
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_PsfKey_Title"), 1, true, null, GTGroupType.CreoPsfKey));
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_CreoLicServer_Title"), 1, true, null, GTGroupType.CreoLicServer));

            // Three sort keys: SortPos first, then DisplayName to break ties, then IntId so
            // entries equal in both still keep a fixed order. Example: two keys both at SortPos 1,
            // named A and B, show A before B.
            _psfView = (CollectionView)CollectionViewSource.GetDefaultView(PsfList.ItemsSource);
            _psfView.SortDescriptions.Add(new SortDescription("SortPos", ListSortDirection.Ascending));
            _psfView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
            _psfView.SortDescriptions.Add(new SortDescription("IntId", ListSortDirection.Ascending));

            _licServerView = (CollectionView)CollectionViewSource.GetDefaultView(CreoLicServerList.ItemsSource);
            _licServerView.SortDescriptions.Add(new SortDescription("SortPos", ListSortDirection.Ascending));
            _licServerView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
            _licServerView.SortDescriptions.Add(new SortDescription("IntId", ListSortDirection.Ascending));
            // The update button is hidden only when system environment 1 reports the AuthProvider
            // "Windows User". If that environment is null, the comparison is false and the button
            // is shown.
            if (GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1)?.AuthProvider == "Windows User")
            {
                UpdateBtn.Visibility = Visibility.Collapsed;
            }
            else
            {
                UpdateBtn.Visibility = Visibility.Visible;
            }
            GTMessenger.Register<GTSortChangedMessage>(this, RefreshView);
            GTMessenger.Register<GTLangChangeMessage>(this, LangChanged);

            // Setting _selectedType directly matches the first entry added above, so index 0 and
            // the shown panel agree before LoadData runs.
            if (AllGroups.Items.Count <= 0)
                return;

            AllGroups.SelectedIndex = 0;
            _selectedType = GTGroupType.AuthorizationGroup;
            LoadData();

        }

        /// <summary>
        /// Does nothing when the grid's DataContext is not a GTAuthorizationGroupViewModel.
        /// </summary>
        private void CreateGroup(object sender, RoutedEventArgs e)
        {
            (AuthorizationGroupGrid.DataContext as GTAuthorizationGroupViewModel)?.CreateNewGroup();
        }

        private void CreateLicServer(object sender, RoutedEventArgs e)
        {
            // The new license server is created only inside the callback, after the warning is
            // confirmed; any other dialog result leaves the list unchanged.
            GTGlobals.CheckAdvancedExtensions("Global_Lic_Warning", "Global_Lic_Warning_CreoLicServer", ret =>
            {
                if (ret != MessageDialogResult.Affirmative)
                    return;

                (CreoLicServer.DataContext as GTCreoLicServerViewModel)?.CreateNew();
                // Showing Datagrid and enabling delete here mirrors the non-empty branch of
                // LoadData, since the list now holds at least the new entry.
                Datagrid.Visibility = Visibility.Visible;
                LicServerDeleteBtn.IsEnabled = true;
            });
        }

        private void CreatePf(object sender, RoutedEventArgs e)
        {
            // Same flow as CreateLicServer, but for PSF keys with their own warning text and
            // delete button.
            GTGlobals.CheckAdvancedExtensions("Global_Lic_Warning", "Global_Lic_Warning_PsfKey", ret =>
            {
                if (ret != MessageDialogResult.Affirmative)
                    return;

                (PsfKeys.DataContext as GTCreoPsfKeysViewModel)?.CreateNew();
                Datagrid.Visibility = Visibility.Visible;
                PsfDeleteBtn.IsEnabled = true;
            });
        }

        private void DeleteGroup(object sender, RoutedEventArgs e)
        {
            // The current group is captured before asking, so the callback deletes this group even
            // if the selection changes while the dialog is open.
            var currentGroup = (AuthorizationGroupGrid.DataContext as GTAuthorizationGroupViewModel)?.CurrentGroup;
            if (currentGroup == null)
                return;

            var message = new GTAskUserMessage("Group_Delete_Ask", "Group_Delete_Text", null, currentGroup.TxtGroupName,
                MessageDialogStyle.AffirmativeAndNegative, ret =>
                {
                    if (ret != MessageDialogResult.Affirmative)
                        return;

                    (AuthorizationGroupGrid.DataContext as GTAuthorizationGroupViewModel)?.OnDelete(currentGroup);
                },
                GTAskUserMessage.YesNoDialogSettings);
            GTMessenger.Send(message);
        }

        private void DeleteLicServer(object sender, RoutedEventArgs e)
        {
            var currentLicServer = (CreoLicServer.DataContext as GTCreoLicServerViewModel)?.CurrentLicServer;
            if (currentLicServer == null)
                return;

            var message = new GTAskUserMessage("Creo_LicServer_Delete_Ask", "Creo_LicServer_Delete_Text", null, currentLicServer.DisplayName,
                MessageDialogStyle.AffirmativeAndNegative, ret =>
                {
                    if (ret != MessageDialogResult.Affirmative)
                        return;

                    // The view model is looked up again when the answer arrives; if the
                    // DataContext is no longer a GTCreoLicServerViewModel, nothing is deleted.
                    if (!(CreoLicServer.DataContext is GTCreoLicServerViewModel viewModel))
                        return;

                    viewModel.OnDelete(currentLicServer);

                    // After deletion the remaining count sets the layout. With entries left, the
                    // grid stays visible; with none, the grid is hidden and delete is disabled, so
                    // it cannot run on an empty list.
                    if (CreoLicServerList.Items.Count > 0)
                    {
                        Datagrid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Datagrid.Visibility = Visibility.Collapsed;
                        LicServerDeleteBtn.IsEnabled = false;
                    }
                },
                GTAskUserMessage.YesNoDialogSettings);
            GTMessenger.Send(message);
        }

        private void DeletePsf(object sender, RoutedEventArgs e)
        {
            var currentPsf = (PsfKeys.DataContext as GTCreoPsfKeysViewModel)?.CurrentPsf;
            if (currentPsf == null)
                return;

            var message = new GTAskUserMessage("Creo_Psf_Delete_Ask", "Creo_Psf_Delete_Text", null, currentPsf.DisplayName,
                MessageDialogStyle.AffirmativeAndNegative, ret =>
                {
                    if (ret != MessageDialogResult.Affirmative)
                        return;

                    // As in DeleteLicServer, the captured key is deleted only through the view
                    // model found at answer time.
                    if (!(PsfKeys.DataContext is GTCreoPsfKeysViewModel viewModel))
                        return;

                    viewModel.OnDelete(currentPsf);

                    // An empty list after deletion hides the grid and disables delete, matching
                    // the empty branch of LoadData.
                    if (PsfList.Items.Count > 0)
                    {
                        Datagrid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Datagrid.Visibility = Visibility.Collapsed;
                        PsfDeleteBtn.IsEnabled = false;
                    }
                },
                GTAskUserMessage.YesNoDialogSettings);
            GTMessenger.Send(message);
        }

        private void DoLogin()
        {
            // Opens with an empty user name, no remember option and a translated cancel button.
            // The entered data goes to HandleLoginResult, which ignores a null result.
            var message = new GTShowLoginMessage("Login_Title", "Login_Text", new LoginDialogSettings
            {
                ColorScheme = App.Wnd.MetroDialogOptions.ColorScheme,
                DialogResultOnCancel = MessageDialogResult.Canceled,
                InitialUsername = string.Empty,
                EnablePasswordPreview = false,
                OwnerCanCloseWithDialog = true,
                RememberCheckBoxVisibility = Visibility.Collapsed,
                DefaultButtonFocus = MessageDialogResult.Affirmative,
                UsernameCharacterCasing = CharacterCasing.Normal,
                NegativeButtonVisibility = Visibility.Visible,
                NegativeButtonText = global::Shared.i18n.GTLangUtil.GetTranslation("Global_Cancel")
            },
                HandleLoginResult);
            GTMessenger.Send(message);
        }

        private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            // Collapsed, the help column shrinks to a fixed width of 26.
            BrowserGrid.Width = new GridLength(26);
        }

        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            // Expanded, it takes 5 star shares of the free width, but never more than 450.
            BrowserGrid.Width = new GridLength(5, GridUnitType.Star);
            BrowserGrid.MaxWidth = 450;
        }

        private void HandleLoginResult(LoginDialogData login)
        {
            if (login == null)
                return;

            // The requester is stored globally before ExecuteLogin runs on it. On failure it is
            // cleared again, so the next UpdateCustomAuthGroups call asks for a login instead of
            // fetching groups.
            GTGlobals.CustomAuthRequester = new GTCustomAuthRequester(login.Username, login.Password);
            var loginResult = GTGlobals.CustomAuthRequester.ExecuteLogin();

            // Only "1" counts as success. "2" and "0" become translated texts, and any other
            // result string is shown as is. Example: "0" shows the wrong-username-or-password text
            // inside the Login_Failed_General dialog.
            if (loginResult != "1")
            {
                string error;
                switch (loginResult)
                {
                    case "2":
                        error = global::Shared.i18n.GTLangUtil.GetTranslation("Login_Error_Offline");
                        break;
                    case "0":
                        error = global::Shared.i18n.GTLangUtil.GetTranslation("Login_Error_WrongUsernamePw");
                        break;
                    default:
                        error = loginResult;
                        break;
                }

                var message = new GTAskUserMessage("Global_Error", "Login_Failed_General", null, error);
                GTMessenger.Send(message);
                GTGlobals.CustomAuthRequester = null;
            }
            else
            {
                // The stored user name prefers the current user's name and falls back to the typed
                // one; the name saved as last used is always the typed name.
                global::Shared.Util.GTAppUtil.SetUserName(GTGlobals.CurrentUser?.Name ?? login.Username);
                global::Shared.Util.GTAppUtil.SetPasswordEncrypted(login.Password);
                GTGlobals.GardenorConfig.SaveLastUsedUser(login.Username);

                GTGlobals.AuthChanged = false;

                // With the requester now set, this call goes straight to the progress dialog and
                // group fetch rather than to another login.
                UpdateCustomAuthGroups(null, null);
            }
        }

        private void LangChanged(object recipient, GTLangChangeMessage message)
        {
            // The index is read first because clearing the bound collection drops the selection.
            var index = AllGroups.SelectedIndex;

            // The entries are recreated rather than renamed because each title is translated once
            // when its JalleMexGroup is built.
            _allUserGroupTypes.Clear();
            AllGroups.ItemsSource = _allUserGroupTypes;
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_Authorization_Group_Title"), 1, true, null, GTGroupType.AuthorizationGroup));
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_AllUsers_Title"), 0, true, null, GTGroupType.AllUsers));
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_AllComputer_Title"), 1, true, null, GTGroupType.AllComputer));
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_PsfKey_Title"), 1, true, null, GTGroupType.CreoPsfKey));
            _allUserGroupTypes.Add(new JalleMexGroup(global::Shared.i18n.GTLangUtil.GetTranslation("Groups_CreoLicServer_Title"), 1, true, null, GTGroupType.CreoLicServer));
            // _selectedType is untouched, so the shown panel stays the same while the titles
            // change language.
            AllGroups.SelectedIndex = index;
        }

        private void LoadData(object recipient = null, GTDatabaseLoaded obj = null)
        {
            // Hiding everything first means at most one side panel is visible afterwards. AllUsers
            // and AllComputer show only Datagrid, and a type matched by no case leaves everything
            // hidden.
            Datagrid.Visibility = Visibility.Collapsed;
            CreoLicServer.Visibility = Visibility.Collapsed;
            PsfKeys.Visibility = Visibility.Collapsed;
            AuthorizationGroupGrid.Visibility = Visibility.Collapsed;

            switch (_selectedType)
            {
                case GTGroupType.AuthorizationGroup:
                    AuthorizationGroupGrid.Visibility = Visibility.Visible;
                    // Each call puts a new view into Datagrid, replacing the previous one instead
                    // of reusing it.
                    Datagrid.Content = new GTRoleView();
                    // The groups are read now that the view listens for GTCurrentGroupChanged.
                    (AuthorizationGroupGrid.DataContext as GTAuthorizationGroupViewModel)?.FetchData();
                    Datagrid.Visibility = Visibility.Visible;
                    break;
                case GTGroupType.AllUsers:
                    Datagrid.Content = new GTAllUserGrid();
                    Datagrid.Visibility = Visibility.Visible;
                    break;

                case GTGroupType.AllComputer:
                    Datagrid.Content = new GTAllComputerGrid();
                    Datagrid.Visibility = Visibility.Visible;
                    break;
                case GTGroupType.CreoPsfKey:
                    PsfKeys.Visibility = Visibility.Visible;
                    Datagrid.Content = new GTCreoPsfKeysView();
                    // With keys present, the view is re-sorted and, if nothing is selected (-1),
                    // the first key is selected. With none, Datagrid stays hidden and delete is
                    // disabled.
                    if (PsfList.Items.Count > 0)
                    {
                        Datagrid.Visibility = Visibility.Visible;
                        _psfView.Refresh();
                        if (PsfList.SelectedIndex == -1)
                            PsfList.SelectedIndex = 0;

                        PsfDeleteBtn.IsEnabled = true;
                    }
                    else
                    {
                        PsfDeleteBtn.IsEnabled = false;
                    }

                    break;
                case GTGroupType.CreoLicServer:
                    CreoLicServer.Visibility = Visibility.Visible;
                    Datagrid.Content = new GTCreoLicServerView();
                    // With servers present, the first one is selected if none is, and the grid and
                    // delete button are enabled; otherwise delete is disabled and the grid stays
                    // hidden.
                    if (CreoLicServerList.Items.Count > 0)
                    {
                        if (CreoLicServerList.SelectedIndex == -1)
                            CreoLicServerList.SelectedIndex = 0;

                        Datagrid.Visibility = Visibility.Visible;
                        LicServerDeleteBtn.IsEnabled = true;
                    }
                    else
                    {
                        LicServerDeleteBtn.IsEnabled = false;
                    }

                    break;
            }
        }

        private void OnAllGroupTypeFocused(object sender, MouseButtonEventArgs e)
        {
            // Senders that are not a ContentControl are ignored.
            if (!(sender is ContentControl element))
                return;

            // The cast assumes every item template's DataContext is a JalleMexGroup, which holds
            // because AllGroups is filled only with those.
            var viewModel = (JalleMexGroup)element.DataContext;
            _selectedType = viewModel.GroupType;
            LoadData();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Runs the disposal path each time the page unloads.
            Dispose(true);
        }

        private void RefreshView(object recipient, GTSortChangedMessage obj)
        {
            // Both sorted views are sorted again after a sort change. The PSF key order is then
            // written to the debug log between separator lines, one line per key with its name and
            // SortPos.
            _psfView.Refresh();
            _licServerView.Refresh();
            Logger.Debug("-----------------------------------------------------------------------------------------------------------");
            foreach (var dto in PsfList.ItemsSource.Cast<object>().Select(o => o as GTCreoLicFilesDto))
            {
                Logger.Debug("Psf Key {0} Position {1}", dto.DisplayName, dto.SortPos);
            }
            Logger.Debug("-----------------------------------------------------------------------------------------------------------");
        }

        private void UpdateCustomAuthGroups(object sender, RoutedEventArgs e)
        {
            // Without a requester there is no login yet, so the login dialog opens, and a
            // successful login comes back here through HandleLoginResult.
            if (GTGlobals.CustomAuthRequester == null)
            {
                DoLogin();
            }
            else
                GTMessenger.Send(new GTOpenProgressDialogMessage(GTShowMessageConst.None,
                    global::Shared.i18n.GTLangUtil.GetTranslation("Dialog_Update_PleaseWait"),
                    global::Shared.i18n.GTLangUtil.GetTranslation("Dialog_Update_GroupsForRole"),
                    () =>
                    {
                        // Runs inside the progress dialog: groups are retrieved and user
                        // associations saved, then a reload message is sent and the dialog is
                        // closed.
                        GTGlobals.CustomAuthRequester.GetAllGroupsAndSaveUserAssoc();
                        GTMessenger.Send(new GTReloadCustomAuthGroupsMessage());
                        GTMessenger.Send(new GTCloseProgressDialogMessage(GTShowMessageConst.None));
                    }));
        }
    }
}
