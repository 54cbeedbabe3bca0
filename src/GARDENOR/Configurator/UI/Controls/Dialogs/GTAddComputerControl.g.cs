using System.Linq;
using System.Windows;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    /// <summary>
    /// GTAddComputerControl
    /// </summary>
    public partial class GTAddComputerControl : global::System.Windows.Controls.ContentControl, global::System.Windows.Markup.IComponentConnector, global::System.Windows.Markup.IStyleConnector
    {
        private readonly GTSimpleGroupDto _group;

        internal GTUserGroupEntryViewModel GroupMember { get; }

        public GTAddComputerControl(GTSimpleGroupDto group)
        {
            InitializeComponent();
            _group = group;
            GroupMember = new GTUserGroupEntryViewModel();
            GroupMemberControl.ItemsSource = GroupMember;
            LoadComputerGroup();
        }

        private void AddComputer()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var selected = GroupMember.Where(x => x.IsSelected).ToList();
                foreach (var entry in selected)
                {
                    GTUserGroupEntryViewModel.OnAddComputerToGroup(entry.Id, _group);
                    entry.GroupId = _group.Id;
                    entry.GroupName = _group.Name;
                }
                Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.FetchComputerGroupsEntries(_group.Id);
                LoadComputerGroup();
                ChangeSelectionState(null, null);
            });
        }

        private void Apply(object sender, RoutedEventArgs e)
        {
            AddComputer();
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
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false, null, null));
                Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.FetchComputerGroupsEntries(_group.Id);
            });
        }

        private void LoadComputerGroup()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => GroupMember.LoadAllComputerNotInGroup(_group));
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            AddComputer();
            Close(sender, e);
        }
    }
}
