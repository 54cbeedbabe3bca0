using System.Windows;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Starter.License;

namespace GARDENOR.Starter.UI
{
    /// <summary>
    /// The start page of the starter: a project starts with a click, its information opens in the
    /// right flyout.
    /// </summary>
    public partial class GTUserClient
    {
        public GTUserClient()
        {
            InitializeComponent();
            DataContext = new GTFilteredProjects(Ioc.Default.GetService<JalleMexRegistry>());
            Groups.ItemsSource = Ioc.Default.GetService<GTGroupingViewModel>()?.ProjectGrouping;
        }

        private void Groups_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (Groups.SelectedItem is JalleMexGroupingDto group && DataContext is GTFilteredProjects projects)
                projects.GetProjectsForGroup(group.IntId, group.GroupType, false);
        }

        private void Start_OnClick(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is IGTGenericProject project)
                project.Start(new GTStarterAppLicenseContext());
        }

        private void Info_OnClick(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is IGTGenericProject project)
                GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Right, true, project.InformationUi));
        }
    }
}
