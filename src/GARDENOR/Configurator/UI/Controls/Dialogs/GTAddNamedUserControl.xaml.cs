/*
 * Lists the named users that are not yet in one group, lets the user filter and tick them, and
 * adds the ticked ones to that group. The constructor binds GroupMember to the list control,
 * clears the shared named-user search text and loads the entries. AddUsers, Close and Save then
 * push changes to the group and refresh the GTUserGroupEntryViewModel taken from the Ioc container
 * for the same group id. FilterUser changes only the default collection view of GroupMember, so
 * filtering leaves the loaded entries as they are.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for GTAddNamedUserControl.xaml
    /// </summary>
    public partial class GTAddNamedUserControl : UserControl
    {
        /// <summary>
        /// Id of the target group, fixed at construction; every add, load and refresh in this
        /// control uses it.
        /// </summary>
        private readonly long _groupId;

        // Benutzer für welche das Dialog geöffnet wurde.
        internal GTUserGroupEntryViewModel GroupMember { get; }

        public GTAddNamedUserControl(long groupId)
        {
            InitializeComponent();
            _groupId = groupId;
            GroupMember = new GTUserGroupEntryViewModel();
            GroupMemberControl.ItemsSource = GroupMember;
            var search = Ioc.Default.GetService<GTCurrentSearchViewModel>();
            if (search != null)
                search.NamedUserSearch = string.Empty;
            LoadUserGroup();
            // Called with null arguments to set the buttons from the newly created list; the
            // handler does not read either argument.
            ChangeSelectionState(null, null);
        }

        private void AddUsers(object sender, RoutedEventArgs e)
        {
            
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Only ticked entries are added; with nothing ticked the loop sends no add at all.
                var selected = GroupMember.Where(x => x.IsSelected).ToList();
                foreach (var user in selected)
                {
                    GTUserGroupEntryViewModel.OnAddNamedUserToGroup(user.Id, _groupId);
                    user.GroupId = _groupId;
                }
            });
            // After adding, the shared view model is refreshed for this group, this dialog's list
            // is reloaded, and the buttons are reset from the reloaded entries.
            Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.FetchNamedUserGroupsEntries(_groupId);
            LoadUserGroup();
            ChangeSelectionState(null, null);
        }

        private void ChangeSelectionState(object sender, RoutedEventArgs e)
        {
            // Save and Apply follow one rule: both are enabled only while at least one entry is
            // ticked.
            SaveButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
            ApplyButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var search = Ioc.Default.GetService<GTCurrentSearchViewModel>();
                if (search != null)
                    search.NamedUserSearch = string.Empty;
                // Sends GTShowFlyout for the top position, the same message the create view sends
                // before it starts creating.
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));
                Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.FetchNamedUserGroupsEntries(_groupId);
            });
        }

        /// <summary>
        /// Matches case-insensitively by upper-casing both sides, and a null field counts as no
        /// match; field "Hannah" with filter "ann" compares "HANNAH" with "ANN" and matches.
        /// </summary>
        private static bool FieldContains(string fieldText, string filter)
            => fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;

        private void FilterUser(object sender, TextChangedEventArgs e)
        {
            
            var itemsSource = GroupMemberControl?.ItemsSource;
            if (itemsSource == null)
                return;

            var view = CollectionViewSource.GetDefaultView(itemsSource);
            // One or two typed characters clear the filter so the full list shows; from three
            // characters on, the view keeps only matching entries.
            if (FilterBox.Text.Length < 3)
            {
                view.Filter = null;
            }
            else
            {
                var filter = FilterBox.Text;
                if (filter == "")
                {
                    view.Filter = null;
                }
                else
                {
                    // Items that are not GTSimpleGroupEntryDto are hidden; an entry shows when any
                    // of Name, Email, Alias, Comment or GroupName contains the typed text.
                    view.Filter = x => x is GTSimpleGroupEntryDto user && (FieldContains(user.Name, filter) ||
                                                                           FieldContains(user.Email, filter) ||
                                                                           FieldContains(user.Alias, filter) ||
                                                                           FieldContains(user.Comment, filter) ||
                                                                           FieldContains(user.GroupName, filter));
                }
            }
        }

        private void LoadUserGroup() 
            => GTDispatcherHelper.CheckBeginInvokeOnUI(() => GroupMember.LoadAllNamedUsersNotInGroup(_groupId));

        private void Save(object sender, RoutedEventArgs e)
        {
            // Adds the ticked users first, then Close clears the search and refreshes the shared
            // view model.
            AddUsers(sender, e);
            Close(sender, e);
        }
    }
}
