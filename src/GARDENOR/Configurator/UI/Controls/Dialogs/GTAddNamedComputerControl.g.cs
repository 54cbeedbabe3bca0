using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    /// <summary>
    /// GTAddNamedComputerControl
    /// </summary>
    public partial class GTAddNamedComputerControl : global::System.Windows.Controls.ContentControl, global::System.Windows.Markup.IComponentConnector, global::System.Windows.Markup.IStyleConnector
    {
        private readonly long _groupId;

        internal GTUserGroupEntryViewModel GroupMember { get; }

        public GTAddNamedComputerControl(long groupId)
        {
            InitializeComponent();
            _groupId = groupId;
            GroupMember = new GTUserGroupEntryViewModel();
            GroupMemberControl.ItemsSource = GroupMember;
            var search = Ioc.Default.GetService<GTCurrentSearchViewModel>();
            if (search != null)
            {
                search.ComputerUserSearch = string.Empty;
            }
            LoadComputerGroup();
            ChangeSelectionState(null, null);
        }

        private void AddComputer(object sender, RoutedEventArgs e)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var selected = GroupMember.Where(x => x.IsSelected).ToList();
                foreach (var entry in selected)
                {
                    GTUserGroupEntryViewModel.OnAddNamedComputerToGroup(entry.Id, _groupId);
                    entry.GroupId = _groupId;
                }
                Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.FetchNamedComputerGroupsEntries(_groupId);
                LoadComputerGroup();
                ChangeSelectionState(null, null);
            });
        }

        private void ChangeSelectionState(object sender, RoutedEventArgs e)
        {
            SaveButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
            ApplyButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var search = Ioc.Default.GetService<GTCurrentSearchViewModel>();
                if (search != null)
                {
                    search.ComputerUserSearch = string.Empty;
                }
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false, null, null));
                Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.FetchNamedComputerGroupsEntries(_groupId);
            });
        }

        private static bool FieldContains(string fieldText, string filter)
        {
            return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
        }

        private void FilterComputer(object sender, TextChangedEventArgs e)
        {
            var source = GroupMemberControl?.ItemsSource;
            if (source == null)
            {
                return;
            }

            var view = CollectionViewSource.GetDefaultView(source);
            if (FilterBox.Text.Length < 3)
            {
                view.Filter = null;
                return;
            }

            var filter = FilterBox.Text;
            if (filter == "")
            {
                view.Filter = null;
            }
            else
            {
                view.Filter = o =>
                {
                    if (!(o is GTSimpleGroupEntryDto entry))
                    {
                        return false;
                    }
                    return FieldContains(entry.Name, filter)
                           || FieldContains(entry.Comment, filter)
                           || FieldContains(entry.GroupName, filter);
                };
            }
        }

        private void LoadComputerGroup()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => GroupMember.LoadAllNamedComputerNotInGroup(_groupId));
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            AddComputer(sender, e);
            Close(sender, e);
        }
    }
}
