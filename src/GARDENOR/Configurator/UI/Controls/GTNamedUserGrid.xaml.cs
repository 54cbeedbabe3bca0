using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls
{
    /// <summary>
    /// The users named as members of an authorization group (GTAuthorizationGroupViewModel.UserContent),
    /// the user counterpart of GTNamedComputerGrid.
    /// </summary>
    public partial class GTNamedUserGrid : UserControl
    {
        /// <summary>
        /// The group whose members are shown; Fetch can point the grid at another group.
        /// </summary>
        private long _groupId;

        public GTNamedUserGrid(long groupId, bool editable)
        {
            InitializeComponent();

            GTMessenger.Register<GTDatabaseLoaded>(this, LoadUserGroup);

            // When the grid is not editable, the whole grid is disabled and the add button is
            // hidden.
            UserList.IsEnabled = editable;
            AddButton.Visibility = editable ? Visibility.Visible : Visibility.Collapsed;

            _groupId = groupId;
            LoadUserGroup();
        }

        /// <summary>
        /// Points the existing control at another group and reloads it.
        /// </summary>
        public void Fetch(long groupId)
        {
            _groupId = groupId;
            LoadUserGroup();
        }

        private void AddUser(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTAddNamedUserControl(_groupId)));
        }

        private void Delete(object sender, RoutedEventArgs e)
        {
            // A Tag of "0" is never removed. Only the membership in this group is removed, the user
            // stays.
            if (sender is Button btn && btn.Tag != null && btn.Tag.ToString() != "0")
            {
                Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.OnRemoveUserFromGroup(long.Parse(btn.Tag.ToString()), _groupId, GTAccessGroupType.Role);
            }
        }

        private static bool FieldContains(string fieldText, string filter)
        {
            return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
        }

        private void FilterView(object sender, TextChangedEventArgs e)
        {
            var source = UserList?.ItemsSource;
            if (source == null) return;

            ICollectionView cv = CollectionViewSource.GetDefaultView(source);
            // Filtering starts at three characters. Shorter text clears the filter.
            if (FilterBox.Text.Length < 3)
            {
                cv.Filter = null;
                return;
            }

            string filter = FilterBox.Text;
            cv.Filter = o => o is GTSimpleGroupEntryDto dto && (FieldContains(dto.Name, filter) || FieldContains(dto.Email, filter) || FieldContains(dto.Alias, filter)
                || FieldContains(dto.AliasLong, filter) || FieldContains(dto.AliasShort, filter));
        }

        private void LoadUserGroup(object recipient = null, GTDatabaseLoaded obj = null)
        {
            // The lambda reads _groupId when it runs, not when it was queued.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.FetchNamedUserGroupsEntries(_groupId));
        }
    }
}
