/*
 * Dialog that lists the projects not yet in a grouping and lets the user add the selected ones.
 * The constructor clears the shared project search, loads the candidate list on the UI thread and
 * sets the button state. Apply adds the selection and reloads the list so the added projects drop
 * out, while Save adds them and then closes. Closing clears the search again, hides the top flyout
 * and runs the caller's callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI.Controls.Grouping;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using Shared.DB.Model;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls.Dialogs;

public partial class GTAddProjectToGrouping
{
    /// <summary>
    /// Grouping that the selected projects are added to, and whose non-members are listed as
    /// candidates.
    /// </summary>
    private readonly JalleMexGroupingDto _group;
    /// <summary>
    /// Supplied by the opener and run last on close, for example to refresh the opener's view.
    /// </summary>
    private readonly Action _onClose;
    internal JalleMexGroupEntryViewModel GroupMember { get; }

    public GTAddProjectToGrouping(JalleMexGroupingDto group, Action onClose)
    {
        InitializeComponent();
        _group = group;
        _onClose = onClose;
        // The entry view model is both the collection bound to the list and the loader of the
        // candidate projects.
        GroupMember = new JalleMexGroupEntryViewModel();
        GroupMemberControl.ItemsSource = GroupMember;
        var searchViewModel = Ioc.Default.GetService<GTCurrentSearchViewModel>();
        if (searchViewModel != null) searchViewModel.ProjectSearch = string.Empty;
        LoadProjects();
        // Called with null arguments to set the initial button state, which stays disabled while
        // nothing is selected.
        ChangeSelectionState(null, null);
    }

    private void AddUsers()
    {
        // Snapshot of the selected entries, taken before any project is added.
        var toAdd = GroupMember.Where(x => x.IsSelected).ToList();

        foreach (var prj in toAdd) JalleMexGroupEntryViewModel.OnAddProjectToGrouping(prj.Id, prj.ProjectType, _group);
        // Re-evaluates the buttons after the adds, and the reload message lets other project grids
        // pick up the new members.
        ChangeSelectionState(null, null);
        GTMessenger.Send<GTReloadProjectGridMessage>();
    }

    private void Apply(object sender, RoutedEventArgs e)
    {
        AddUsers();
        // Reloading drops the just-added projects from the list, because only projects outside the
        // grouping are loaded.
        LoadProjects();
    }

    private void ChangeSelectionState(object sender, RoutedEventArgs e)
    {
        // Save and Apply are enabled only while at least one entry is selected.
        SaveButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
        ApplyButton.IsEnabled = GroupMember.Any(x => x.IsSelected);
    }

    private void Close(object sender, RoutedEventArgs e)
    {
        var searchViewModel = Ioc.Default.GetService<GTCurrentSearchViewModel>();
        if (searchViewModel != null) searchViewModel.ProjectSearch = string.Empty;
        GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false));
        _onClose();
    }

    private static bool FieldContains(string fieldText, string filter)
    {
        // Case-insensitive substring test in which a null field counts as no match, so "Garden"
        // matches the filter "rde" because "GARDEN" contains "RDE".
        return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
    }

    private void FilterProjects(object sender, TextChangedEventArgs e)
    {
        var allGroupMembers = GroupMemberControl?.ItemsSource;
        if (allGroupMembers == null) return;

        var cv = CollectionViewSource.GetDefaultView(allGroupMembers);
        // Filtering starts only at three characters, so "ab" clears the filter and shows every
        // entry while "abc" applies it.
        if (FilterBox.Text.Length < 3)
        {
            cv.Filter = null;
        }
        else
        {
            var filter = FilterBox.Text;

            if (filter == "")
                cv.Filter = null;
            else
                cv.Filter = o =>
                {
                    // While a filter is active, entries of any other type are hidden.
                    if (o is not GTSimpleProjectDto prj) return false;

                    return FieldContains(prj.Name, filter) || FieldContains(prj.Comment, filter);
                };
        }
    }

    private void LoadProjects()
    {
        // The dispatcher helper makes the bound collection change on the UI thread.
        GTDispatcherHelper.CheckBeginInvokeOnUI(() => { GroupMember.LoadAllProjectsNotInGrouping(_group); });
    }

    private void Save(object sender, RoutedEventArgs e)
    {
        AddUsers();
        // Save is Apply followed by Close, with no reload because the dialog goes away.
        Close(sender, e);
    }
}
