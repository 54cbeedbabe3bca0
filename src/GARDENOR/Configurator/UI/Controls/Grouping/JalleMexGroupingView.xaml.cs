/*
 * List view of the projects in the current grouping, filtered and sorted through one collection
 * view over the list's items. The filter first defers to the view model and then applies the
 * search box text. Every refresh path, whether it comes from sort or grid reload messages or from
 * local edits, ends in GroupChanged, which sets the custom-only buttons and refreshes the view. A
 * database-loaded message, and the constructor itself, reload the projects through the view model
 * before refreshing.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.Shared.ViewModel.Controls;
using Shared.DApp.Generic;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using static Shared.DB.DTO.GTGroupType;

namespace GARDENOR.Configurator.UI.Controls.Grouping;

public partial class JalleMexGroupingView
{
    /// <summary>
    /// Taken from the DataContext after InitializeComponent and possibly null, so most uses go
    /// through null-conditional access.
    /// </summary>
    private readonly JalleMexGroupingViewModel _context;
    private readonly ICollectionView _cv;

    public JalleMexGroupingView() : base(-1, GTAccessGroupType.Standard)
    {
        InitializeComponent();
        _context = DataContext as JalleMexGroupingViewModel;
        // Has to come after InitializeComponent, because that call creates the list whose items
        // source is wrapped here.
        _cv = CollectionViewSource.GetDefaultView(JalleMexList.ItemsSource);
        _cv.Filter = GroupFilterFunc;
        // Items sort by group position, then sort position, project name and display name, each
        // ascending.
        _cv.SortDescriptions.Add(new SortDescription("GroupPos", ListSortDirection.Ascending));
        _cv.SortDescriptions.Add(new SortDescription("SortPos", ListSortDirection.Ascending));
        _cv.SortDescriptions.Add(new SortDescription("PrjName", ListSortDirection.Ascending));
        _cv.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
        GTMessenger.Register<GTSortChangedMessage>(this, Refresh);
        GTMessenger.Register<GTReloadProjectGridMessage>(this, Refresh);
        GTMessenger.Register<GTDatabaseLoaded>(this, Reload);
        GTMessenger.Send(new GTHelpBrowseMessage("coll_proj.html"));
        Reload(this, null);
    }

    public void GroupChanged()
    {
        // A null context or grouping compares unequal to Custom, so both buttons stay hidden
        // unless a custom grouping is current.
        AddButton.Visibility = _context?.CurrentGrouping?.GroupType != JalleMexGrouping.Custom
            ? Visibility.Collapsed
            : Visibility.Visible;

        DeleteBtn.Visibility = _context?.CurrentGrouping?.GroupType != JalleMexGrouping.Custom
            ? Visibility.Collapsed
            : Visibility.Visible;

        // Refreshing re-runs GroupFilterFunc and the sort over every item.
        _cv?.Refresh();
    }

    internal void DoFilter(JalleMexGroup g)
    {
        if (g == null) return;
        // Auto groupings hide the project list and switch the help page.
        PrjList.Visibility = g.GroupType == ProjectAutoGrouping ? Visibility.Collapsed : Visibility.Visible;
        GTMessenger.Send(g.GroupType == ProjectAutoGrouping
            ? new GTHelpBrowseMessage("coll_auto.html")
            : new GTHelpBrowseMessage("coll_proj.html"));
    }

    private void AddProject(object sender, RoutedEventArgs e)
    {
        // The dialog's close callback refreshes this view so that the added projects appear.
        GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true,
            new GTAddProjectToGrouping(_context.CurrentGrouping, () => _cv.Refresh())));
    }

    private static bool FieldContains(string fieldText, string filter)
    {
        return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
    }

    private void FilterProject(object sender, TextChangedEventArgs e)
    {
        _cv?.Refresh();
    }

    private bool GroupFilterFunc(object o)
    {
        // A false from the view model's filter hides the item whatever the search text says, and a
        // null context skips this step.
        if (_context?.FilterFunc(o) == false) return false;

        // Search text under three characters leaves the item visible.
        if (FilterBox.Text.Length < 3) return true;
        var filter = FilterBox.Text;

        if (filter == "") return true;
        if (o is not IGTGenericProject prj) return false;

        // Case-insensitive match on the project's name or description.
        return FieldContains(prj.Name, filter) || FieldContains(prj.Description, filter);
    }

    private void Refresh(object recipient, GTSortChangedMessage obj)
    {
        Refresh();
    }

    private void Refresh(object recipient, GTReloadProjectGridMessage obj)
    {
        Refresh();
    }

    private void Refresh()
    {
        // Both message handlers funnel through here into GroupChanged.
        GroupChanged();
    }

    private void Reload(object recipient, GTDatabaseLoaded obj)
    {
        // The projects are reloaded before the refresh so the view shows the new data.
        _context?.LoadProjects();
        Refresh();
    }

    private void RemoveFromGrouping(object sender, RoutedEventArgs e)
    {
        // Needs both a selected project and a current grouping, and otherwise does nothing.
        if (_context?.SelectedPrj == null || _context?.CurrentGrouping == null) return;

        GTDataBase.GetInstance().RemoveProjFromGrouping(_context.CurrentGrouping, _context.SelectedPrj);
        _cv.Refresh();
    }

    private void Save(object sender, object e)
    {
        var grouping = _context?.CurrentGrouping;
        if (grouping != null)
            GTDataBase.GetInstance().SaveProjectGrouping(grouping);

        // A colour picker change also broadcasts a sort change, which this view's own registration
        // turns into a refresh.
        if (sender is MahApps.Metro.Controls.ColorPicker)
            GTMessenger.Send<GTSortChangedMessage>();
    }
}
