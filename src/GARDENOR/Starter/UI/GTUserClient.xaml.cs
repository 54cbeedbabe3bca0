using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core;
using GARDENOR.Core.DApp;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Starter.UI
{
    /// <summary>
    /// The start page of the starter: the projects of the selected group, each with its bar
    /// (CustomizationUi) and the pages of its selectable configurations; a project starts with a
    /// click, its information opens in the right flyout.
    /// </summary>
    public partial class GTUserClient
    {
        public GTUserClient()
        {
            InitializeComponent();
            DataContext = new GTFilteredProjects(Ioc.Default.GetService<JalleMexRegistry>());
            Groups.DataContext = Ioc.Default.GetService<GTGroupingViewModel>();
            GTMessenger.Register<GTGroupingSelectionChanged>(this, GroupingSelectionChanged);
            ShowSelectedGroup();
        }

        private void GroupingSelectionChanged(object recipient, GTGroupingSelectionChanged msg)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(ShowSelectedGroup);
        }

        /// <summary>
        /// Shows the projects of the group selected in the grouping view model.
        /// </summary>
        private void ShowSelectedGroup()
        {
            // A custom group's projects are those assigned to it, whatever their type.
            if ((Groups.DataContext as GTGroupingViewModel)?.SelectedGroup is { } group && DataContext is GTFilteredProjects projects)
                projects.GetProjectsForGroup(group.IntId, group.GroupType == JalleMexGrouping.Custom ? JalleMexGrouping.None : group.GroupType, false);
        }

        /// <summary>
        /// The right flyout gets the project's information, which MainWindow shows once
        /// GTShowAppInformation opens it at a tab.
        /// </summary>
        private static void SetInformation(IGTGenericProject project)
        {
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Right, true) { InformationUi = project.InformationUi });
        }

        /// <summary>
        /// A project's bar (CustomizationUi, in the tile's Tag) is one element: a tile made anew
        /// (after a search or a change of group) takes it from the tile before.
        /// </summary>
        private void Customization_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is not ContentControl { Tag: UIElement bar } tile) return;
            if (LogicalTreeHelper.GetParent(bar) is ContentControl before && before != tile)
                before.Content = null;
            tile.Content = bar;
        }

        /// <summary>
        /// The buttons of a project's bar open the flyout at their tab, so the flyout holds the
        /// information of that project before their click.
        /// </summary>
        private void Customization_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is IGTGenericProject project)
                SetInformation(project);
        }

        /// <summary>
        /// A page of the project's selectable configurations and keys: their tick boxes.
        /// </summary>
        private void SelectionPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is ContentControl { Content: null, DataContext: ObservableCollection<JalleMexOptionsInfo> page } host)
                host.Content = new GTSelectableItems(page);
        }

        private void Start_OnClick(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is IGTGenericProject project)
                JalleMexBuilder.Start(project);
        }
    }
}
