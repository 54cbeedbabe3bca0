/*
 * Lists the users that are not yet in a given group and adds the ticked ones to it. The
 * constructor binds GroupMember to the list control and loads it. Apply adds without closing,
 * while Save adds and then calls Close, which sends the flyout message and refreshes the
 * GTUserGroupEntryViewModel from the Ioc container for the group's Id.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for GTAddUserControl.xaml
    /// </summary>
    public partial class GTAddUserControl : UserControl
    {
        /// <summary>
        /// Target group; its Id and Name are copied onto each entry that is added.
        /// </summary>
        private readonly GTSimpleGroupDto _group;

        // Benutzer für welche das Dialog geöffnet wurde.
        internal GTUserGroupEntryViewModel GroupMember { get; }

        public GTAddUserControl(GTSimpleGroupDto group)
        {
            InitializeComponent();
            _group = group;
            GroupMember = new GTUserGroupEntryViewModel();
            GroupMemberControl.ItemsSource = GroupMember;
            LoadUserGroup();
        }

        private void AddUsers()
        {
            
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var selected = GroupMember.Where(x => x.IsSelected).ToList();
                foreach (var user in selected)
                {
                    GTUserGroupEntryViewModel.OnAddUserToGroup(user.Id, _group);
                    // The entry is updated locally so it shows its new group, with GroupId and
                    // GroupName set together.
                    user.GroupId = _group.Id;
                    user.GroupName = _group.Name;
                }
            });
            // Refreshes the shared view model for this group, reloads this list so added users
            // drop out of it, then resets the buttons.
            Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.FetchUserGroupsEntries(_group.Id);
            LoadUserGroup();
            ChangeSelectionState(null, null);
        }

        private void Apply(object sender, RoutedEventArgs e) 
            => AddUsers();

        private void ChangeSelectionState(object sender, RoutedEventArgs e)
        {
            // Both buttons are enabled only while at least one entry is ticked.
            SaveButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
            ApplyButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
           
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));
                Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.FetchUserGroupsEntries(_group.Id);
            });
        }

        private void LoadUserGroup() 
            => GTDispatcherHelper.CheckBeginInvokeOnUI(() => GroupMember.LoadAllUsersNotInGroup(_group));

        private void Save(object sender, RoutedEventArgs e)
        {
            // Adds first, then Close refreshes the shared view model again for the same group.
            AddUsers();
            Close(sender, e);
        }
    }
}
