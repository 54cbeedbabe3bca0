/*
 * Pairs a unit tree (UnitUsage, backed by GTUnitTreeViewModel) with a grouped, sorted and
 * filterable list of config groups (GtConfigGroup), and shows a GTUnitGrid for the chosen group in
 * UnitSettings. Selection is synced both ways: picking a group selects and reveals the tree node
 * whose UnitId equals the group Id, and picking a tree node selects the group with that Id.
 * Messenger registrations reload the tree and list when the database loads or a group changes.
 * They also patch the selected group in place when a unit is edited. Expand/collapse and delete
 * buttons are enabled from the tree's expansion state and from GTEditModeViewModel's edit mode.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using MahApps.Metro.Controls.Dialogs;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.ViewModel;
using Shared.Messages.Impl;
using GARDENOR.Configurator.UI.Controls;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using GARDENOR.Shared.ViewModel.Group;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTMultiUnitTreeControl.xaml
    /// </summary>
    public partial class GTMultiUnitTreeControl
    {
        /// <summary>
        /// Default view over the group list that carries the grouping and sorting set in the
        /// constructor; ReloadSelectedUnit refreshes it so a changed name or grouping type is
        /// regrouped and resorted.
        /// </summary>
        private readonly CollectionView _view;
        /// <summary>
        /// Id of the tree item last handled by UnitUsage_OnSelectedItemChanged, so selecting the
        /// same Id again does nothing; it is reset to 0 when the selection is not a tree item.
        /// </summary>
        private long _uid;

        public GTMultiUnitTreeControl() : base(1, GTAccessGroupType.Standard)
        {
            InitializeComponent();
            UnitUsage.DataContext = Ioc.Default.GetService<GTUnitTreeViewModel>();
            GtConfigGroup.ItemsSource = Ioc.Default.GetService<GTDraggableConfigGroupViewModel>();

            GTMessenger.Register<GTDatabaseLoaded>(this, Refresh);
            GTMessenger.Register<GTConfigGroupChangedMessage>(this, ReloadUnits);
            GTMessenger.Register<GTReloadSelectedUnitMessage>(this, ReloadSelectedUnit);

            // A null message only reloads the tree and refetches the groups; nothing is selected
            // because there is no NewGroup.
            ReloadUnits(this, null);

            //create target collection for units
            _view = (CollectionView) CollectionViewSource
                .GetDefaultView(GtConfigGroup.ItemsSource);
            // what element to group the view by, in this case a property
            var groupbyType = new PropertyGroupDescription("GroupingType");

            // Returning here skips the sorting, the filter reset, the button disabling and the
            // help page below.
            if (_view?.GroupDescriptions == null) return;
            _view.GroupDescriptions.Clear();
            _view.GroupDescriptions.Add(groupbyType);
            _view.SortDescriptions.Clear();
            // Groups sort by SortPos first; GroupingType breaks ties.
            _view.SortDescriptions.Add(new SortDescription("SortPos",ListSortDirection.Ascending));
            _view.SortDescriptions.Add(new SortDescription("GroupingType", ListSortDirection.Ascending));

            // With FilterUnits still empty, this clears any filter on the group view.
            SearchUnitToDrag(null, null);

            DeleteButton.IsEnabled = false;
            DeleteBtn.IsEnabled = false;

            GTMessenger.Send(new GTHelpBrowseMessage("orga_start.html"));
        }

        /// <summary>
        /// Only children that have children of their own are checked, so leaves never count. The
        /// item itself is not checked, and an item with no such children yields true.
        /// </summary>
        private bool AllCollapsed(GTTreeViewUnitItem item)
        {
            var children = item.Children.Where(child => child.Children.Any());
            return children.All(child => !child.IsExpanded && AllCollapsed(child));
        }

        private bool AllExpanded(GTTreeViewUnitItem item)
        {
            var children = item.Children.Where(child => child.Children.Any());
            return children.All(child => child.IsExpanded && AllExpanded(child));
        }

        /// <summary>
        /// Collapses every descendant but not the item itself, so CollapseAll leaves the root nodes
        /// as they were.
        /// </summary>
        private static void CloseTree(GTTreeViewUnitItem item)
        {
            foreach (var child in item.Children)
            {
                child.IsExpanded = false;
                CloseTree(child);
            }
        }

        private void CollapseAll(object sender, RoutedEventArgs e)
        {
            if (!(UnitUsage.DataContext is GTUnitTreeViewModel model)) return;
            foreach (var item in model)
            {
                CloseTree(item);
            }

            CloseAll.IsEnabled = false;
            OpenAll.IsEnabled = true;
        }

        private void CreateGroup(object sender, RoutedEventArgs routedEventArgs)
        {
            // Opens the group creation view for unit access groups in a flyout at the top.
            GTMessenger.Send(new GTShowFlyout(
                GTShowFlyout.GTFlyoutPosition.Top, true, new GTCreateGroupView(GTAccessGroupType.Unit), null));
        }

        private void Delete(object sender, RoutedEventArgs e)
        {
            if (!(UnitUsage.SelectedItem is GTTreeViewUnitItem item)) return;

            var model = Ioc.Default.GetService<GTUnitTreeViewModel>();
            model?.RemoveFromTree(item);

            // The selection is being removed, so the button waits for the next selection change or
            // LoadUnit to enable it again.
            DeleteBtn.IsEnabled = false;
        }

        private void DeleteGroup(object sender, RoutedEventArgs e)
        {
            var selectedItem = GtConfigGroup.SelectedItem;
            if (!(selectedItem is GTConfigGroup group)) return;
            // Global groups can never be deleted from here.
            if (group.ConfigType == GTConfigType.Global) return;

            GTMessenger.Send(new GTAskUserMessage("Unit_Delete_Ask", "Unit_Delete_Text",
                null, group.Name, MessageDialogStyle.AffirmativeAndNegative, ret =>
                {
                    if (ret != MessageDialogResult.Affirmative) return;
                    // Only unit-type groups are deleted from the database; other types just go on
                    // to the reload below.
                    if (group.ConfigType == GTConfigType.Unit)
                        GTDataBase.GetInstance().DeleteUnit(group.Id);
                    ReloadUnits(this, null);
                    if (UnitSettings != null) UnitSettings.Content = null;
                    var current = GtConfigGroup.SelectedItem as GTConfigGroup;
                    // After the reload, the button turns off when nothing is selected or a global
                    // group is; otherwise it keeps its state.
                    if (current == null) DeleteButton.IsEnabled = false;
                    else if (current.ConfigType == GTConfigType.Global) DeleteButton.IsEnabled = false;
                }, GTAskUserMessage.YesNoDialogSettings));
        }

        private void DoOpenAll(object sender, RoutedEventArgs e)
        {
            if (!(UnitUsage.DataContext is GTUnitTreeViewModel model)) return;
            foreach (var item in model)
            {
                // Every name contains the empty string, so every node and its ancestors are
                // expanded.
                OpenTree(item, string.Empty);
            }

            OpenAll.IsEnabled = false;
            CloseAll.IsEnabled = true;
        }

        private void GtConfigGroup_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The group list would otherwise consume wheel input. The event is marked handled and
            // a copy with the same device, timestamp and delta is raised on Scrolii, so the outer
            // scroller moves instead.
            var e2 = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = e.Source
            };

            e.Handled = true;
            Scrolii?.RaiseEvent(e2);
        }

        private void LoadUnit(object sender, SelectionChangedEventArgs e)
        {
            // Needs both a selected group and the settings host; otherwise nothing changes.
            if (!(GtConfigGroup.SelectedItem is IGTConfigGroup selected) || UnitSettings == null) return;

            UnitSettings.Content = new GTUnitGrid(selected);
            // A missing edit-mode service counts as edit mode off.
            DeleteButton.IsEnabled = Ioc.Default.GetService<GTEditModeViewModel>()?.IsEnabled ?? false;

            var tree =
                Ioc.Default.GetService<GTUnitTreeViewModel>();
            // Depth-first search for the first tree node whose UnitId equals the group Id.
            var search =
                SearchTreeViewItem(selected.Id, tree);
            if (search == null)
            {
                //remove selection
                if (UnitUsage.SelectedItem is GTTreeViewUnitItem unitItem) unitItem.IsSelected = false;
            }
            else
            {
                //remove selection
                if (UnitUsage.SelectedItem is GTTreeViewUnitItem unitItem) unitItem.IsSelected = false;
                search.IsSelected = true;
                // Only the ancestors are expanded, which makes the node visible without opening
                // its own children.
                OpenParents(search.Parent);
                DeleteBtn.IsEnabled = Ioc.Default.GetService<GTEditModeViewModel>()?.IsEnabled ?? false;
            }
        }

        private void OnTreeCollapsed(object sender, RoutedEventArgs e)
        {
            OpenAll.IsEnabled = true;

            if (!(UnitUsage.DataContext is GTUnitTreeViewModel model)) return;

            // CloseAll stays on while any root with children is expanded, except a root named
            // "Standard", or has an expanded branch below it. For example, if only "Standard" is
            // open and all its sub-branches are closed, CloseAll turns off.
            CloseAll.IsEnabled = model.Where(item => item.Children.Any()).Any(item =>
                (item.IsExpanded && item.Name != "Standard") || !AllCollapsed(item));
            // Stops the routed event from reaching handlers on enclosing tree items.
            e.Handled = true;
        }

        private void OnTreeExpanded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TreeViewItem item) || !(item.DataContext is GTTreeViewUnitItem data)) return;

            // Expanding the node named "Standard" alone turns CloseAll off; any other expansion
            // turns it on.
            CloseAll.IsEnabled = data.Name != "Standard";

            if (!(UnitUsage.DataContext is GTUnitTreeViewModel model)) return;

            // OpenAll stays on while any root with children is collapsed or holds a collapsed
            // branch.
            OpenAll.IsEnabled = model.Where(searched => searched.Children.Any()).Any(searched =>
                !searched.IsExpanded || !AllExpanded(searched));

            e.Handled = true;
        }

        private void OpenParents(GTTreeViewUnitItem parent)
        {
            if (parent == null) return;

            parent.IsExpanded = true;
            // Walks up until a node with no parent, expanding the whole chain.
            if (parent.Parent != null) OpenParents(parent.Parent);
        }

        private void OpenTree(GTUnitTreeViewModel model, string search)
        {
            if (model == null) return;
            foreach (var item in model)
            {
                OpenTree(item, search);
            }
        }

        private void OpenTree(GTTreeViewUnitItem item, string search)
        {
            // Case-insensitive substring match. For example, "pum" matches "Pump 1", which is
            // expanded along with its ancestors. Recursion continues into all children whether or
            // not the node matched.
            if (item.Name.ToLower().Contains(search.ToLower()))
            {
                item.IsExpanded = true;
                OpenParents(item.Parent);
            }

            foreach (var child in item.Children)
            {
                OpenTree(child, search);
            }
        }

        private void Refresh(object recipient, GTDatabaseLoaded obj)
        {
            var tree = Ioc.Default.GetService<GTUnitTreeViewModel>();
            // Only the tree is reloaded here; the group list is not refetched.
            tree?.Reload();
        }

        private void ReloadSelectedUnit(object recipient, GTReloadSelectedUnitMessage message)
        {
            if (!(GtConfigGroup.SelectedItem is IGTConfigGroup selected) || message?.ChangedUnit == null) return;

            var item = UnitUsage.SelectedItem as GTTreeViewUnitItem;

            // Stops when the tree selection belongs to a different unit; with no tree item
            // selected, the update still goes ahead.
            if (item != null && selected.Id != item.UnitId) return;

            if (selected.Name != message.ChangedUnit.TxtUnitName)
            {
                selected.Name = message.ChangedUnit.TxtUnitName;
                if (item != null) item.Name = message.ChangedUnit.TxtUnitName;
            }

            // Locked is true only when BlnLocked is Yes.
            selected.Locked = message.ChangedUnit.BlnLocked == global::Shared.Enums.ELROTRA.GTYesNo.Yes;

            selected.SetGroupingType(message.ChangedUnit.UnitTyp, message.ChangedUnit.TxtConfigPath);

            // Regroups and resorts the list so the changed name or grouping type takes effect.
            _view.Refresh();
        }

        private void ReloadUnits(object recipient, GTConfigGroupChangedMessage obj)
        {
            var tree = Ioc.Default.GetService<GTUnitTreeViewModel>();
            tree?.Reload();

            var groups = Ioc.Default.GetService<GTDraggableConfigGroupViewModel>();
            groups?.Fetch();

            if (obj?.NewGroup == null) return;

            // Selects the newly created or changed group in the list by Id, if it is present after
            // the fetch.
            var select = GtConfigGroup.Items.OfType<IGTConfigGroup>().FirstOrDefault(x =>
                x.Id == obj.NewGroup.Id);
            if (select != null) GtConfigGroup.SelectedItem = select;
        }

        private GTTreeViewUnitItem SearchTreeViewItem(long id, ObservableCollection<GTTreeViewUnitItem> treeViewItems)
        {
            foreach (var item in treeViewItems)
            {
                // Pre-order: a node is tested before its children, and null or empty child lists
                // are skipped. Returns null when no node matches.
                if (item.UnitId == id)
                    return item;
                if (item.Children == null || !item.Children.Any())
                    continue;
                var searchItem = SearchTreeViewItem(id, item.Children);
                if (searchItem != null) return searchItem;
            }

            return null;
        }

        private void SearchUnit(object sender, TextChangedEventArgs e)
        {
            // Fewer than three characters does nothing. The search only expands nodes and never
            // collapses those opened by an earlier search.
            if (FilterBox.Text.Length < 3) return;
            OpenTree(UnitUsage.DataContext as GTUnitTreeViewModel, FilterBox.Text);
        }

        private void SearchUnitToDrag(object sender, TextChangedEventArgs e)
        {
            var unitView = CollectionViewSource.GetDefaultView(GtConfigGroup.ItemsSource);
            // Fewer than three characters shows every group. For example, "ab" shows all groups,
            // while "abc" shows groups whose names contain "ABC" in any case.
            if (FilterUnits.Text.Length < 3)
            {
                unitView.Filter = null;
                return;
            }

            var filter = FilterUnits.Text;
            switch (filter)
            {
                case "":
                    unitView.Filter = null;
                    break;
                default:
                    unitView.Filter = o =>
                    {
                        // Items that are not GTConfigGroup are always hidden while a filter is
                        // active.
                        if (!(o is GTConfigGroup group)) return false;
                        return group.Name.ToUpper().Contains(filter.ToUpper());
                    };
                    break;
            }
        }

        private void UnitUsage_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Delete) return;
            // Nodes with Id -1 are never removed.
            if (!(UnitUsage.SelectedItem is GTTreeViewUnitItem item) || item.Id == -1) return;
            // Deleting with the key requires edit mode; a missing service counts as off.
            if (!(Ioc.Default.GetService<GTEditModeViewModel>()?.IsEnabled ?? false)) return;

            var model = Ioc.Default.GetService<GTUnitTreeViewModel>();
            model?.RemoveFromTree(item);
        }

        private void UnitUsage_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var selectedItem = UnitUsage.SelectedItem;
            
            //not a tree item
            if (!(selectedItem is GTTreeViewUnitItem item))
            {
                DeleteBtn.IsEnabled = false;
                // Cleared so the next tree item is handled even if it has the previously stored
                // Id.
                _uid = default;
                return;
            }

            //item selected again
            if (_uid == item.Id) return;

            _uid = item.Id;
            // Nodes with Id -1 never enable deletion, and edit mode must be on.
            DeleteBtn.IsEnabled = item.Id != -1 &&
                                  (Ioc.Default.GetService<GTEditModeViewModel>()?.IsEnabled ?? false);

            if (UnitSettings == null || GtConfigGroup == null) return;

            var newSelection =
                GtConfigGroup.Items
                    .OfType<IGTConfigGroup>()
                    .FirstOrDefault(x =>
                        x.Id == item.UnitId);
            // Matches the tree node's UnitId against the group Id. When no group matches, the list
            // selection is cleared and the settings area is emptied.
            GtConfigGroup.SelectedItem = newSelection;
            if (newSelection == null) UnitSettings.Content = null;
        }
    }
}
