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
    /// GTAddProjectToProjectGroup
    /// </summary>
    public partial class GTAddProjectToProjectGroup : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector, global::System.Windows.Markup.IStyleConnector
    {
        private readonly long _groupId;

        internal JalleMexGroupEntryViewModel GroupMember { get; }

        public GTAddProjectToProjectGroup(long groupId)
        {
            InitializeComponent();
            _groupId = groupId;
            GroupMember = new JalleMexGroupEntryViewModel();
            GroupMemberControl.ItemsSource = GroupMember;
            var search = Ioc.Default.GetService<GTCurrentSearchViewModel>();
            if (search != null)
            {
                search.ProjectSearch = string.Empty;
            }
            LoadProjects();
            ChangeSelectionState(null, null);
        }

        private void AddUsers()
        {
            var selected = GroupMember.Where(x => x.IsSelected).ToList();
            foreach (var project in selected)
            {
                JalleMexGroupEntryViewModel.OnAddProjectToProjectGroup(project.Id, project.ProjectType, _groupId);
            }
            ChangeSelectionState(null, null);
            Ioc.Default.GetService<JalleMexGroupEntryViewModel>()?.FetchProjectGroupsEntries(_groupId);
            Ioc.Default.GetService<GTRoleProjectViewModel>()?.Fetch();
        }

        private void Apply(object sender, RoutedEventArgs e)
        {
            AddUsers();
            LoadProjects();
        }

        private void ChangeSelectionState(object sender, RoutedEventArgs e)
        {
            SaveButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
            ApplyButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            var search = Ioc.Default.GetService<GTCurrentSearchViewModel>();
            if (search != null)
            {
                search.ProjectSearch = string.Empty;
            }
            Ioc.Default.GetService<JalleMexGroupEntryViewModel>()?.FetchProjectGroupsEntries(_groupId);
            GTMessenger.Send<GTReloadProjectGridMessage>();
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false, null, null));
        }

        private static bool FieldContains(string fieldText, string filter)
        {
            return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
        }

        private void FilterProjects(object sender, TextChangedEventArgs e)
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
                    if (!(o is GTSimpleProjectDto project))
                    {
                        return false;
                    }
                    return FieldContains(project.Name, filter) || FieldContains(project.Comment, filter);
                };
            }
        }

        private void LoadProjects()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => GroupMember.LoadAllProjectsNotInProjectGroup(_groupId));
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            AddUsers();
            Close(sender, e);
        }
    }
}
