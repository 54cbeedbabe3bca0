using GongSolutions.Wpf.DragDrop;
using PostSharp.Patterns.Model;
using Api.Enums.ELROTRA;
using Api.Enums;
using Database.Model.Templates.System;
using GARDENOR.Configurator.UI;
using Shared;
using Shared.DApp.Generic;
using Shared.Messages.Impl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Shared.AppStatus;
using Shared.Enums;
using Shared.Messages;
using Shared.Threading;
using Shared.ViewModel;
using GARDENOR.Core;
using System.Linq.Expressions;
using GARDENOR.ViewModel;

namespace GARDENOR.Shared.ViewModel;

/// <summary>
///     Represents a collection of projects and provides filtering, sorting, and grouping functionality.
/// </summary>
[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
public partial class GTFilteredProjects : GTBindableBaseNoValidation, IDropTarget, IDisposable
{
    private readonly GTGroupingViewModel _groupingViewModel;
    private readonly JalleMexRegistry _projects;
    private string _filter;
    private long _groupingId;
    private string _searchString;
    private bool _showHidden;

    public ICollectionView AllProjects => FilteredProjects.View;
    public GTFilteredProjects(JalleMexRegistry projects)
    {
        _projects = projects;
        // The grouping view model is a shared singleton, so membership checks see the same group
        // data as the rest of the application.
        _groupingViewModel = (GTGroupingViewModel)GTGlobals.GlobalSingletonHandler.GetSingleton(typeof(GTGroupingViewModel));
        pcb();
        // The projects page asks for the alphabetical order with GTResetProjectSort.
        GTMessenger.Register<GTResetProjectSort>(this, ResetSortOrder);
    }

    public string Filter
    {
        get => _filter;
        set
        {
            _filter = value;
            OnFilterChanged();
        }
    }

    /// <summary>
    ///     Gets or sets the filtered collection view source.
    /// </summary>
    public CollectionViewSource FilteredProjects { get; set; }

    /// <summary>
    ///     Gets or sets the grouping ID.
    /// </summary>
    public long GroupingId
    {
        get => _groupingId;
        set
        {
            _groupingId = value;
            OnFilterChanged();
        }
    }
    public string SearchString
    {
        get => _searchString;
        set
        {
            SetProperty(ref _searchString, value);
            // SetProperty alone does not re-run the filter, so the view is refreshed by hand.
            AllProjects.Refresh();
        }
    }

    /// <summary>
    ///     Gets or sets the selected project.
    /// </summary>
    public IGTGenericProject SelectedProject { get; set; }
    public JalleMexGrouping GroupingType { get; set; }
    /// <summary>
    ///     Disposes the resources used by the object.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    ///     Handles the DragEnter event.
    /// </summary>
    /// <param name="dropInfo">The drop information.</param>
    public void DragEnter(IDropInfo dropInfo)
    {
    }

    /// <summary>
    ///     Handles the DragOver event.
    /// </summary>
    /// <param name="dropInfo">The drop information.</param>
    public void DragOver(IDropInfo dropInfo)
    {
        // The insert adorner with a move effect shows the user that a drop reorders the list
        // rather than copying the item.
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
        dropInfo.Effects = DragDropEffects.Move;
    }

    /// <summary>
    ///     Handles the DragLeave event.
    /// </summary>
    /// <param name="dropInfo">The drop information.</param>
    public void DragLeave(IDropInfo dropInfo)
    {
    }

    /// <summary>
    ///     Handles the Drop event.
    /// </summary>
    /// <param name="dropInfo">The drop information.</param>
    public void Drop(IDropInfo dropInfo)
    {
        // Drops whose data is not a single project, such as multi-item drags, are ignored without
        // changing any order.
        var dragFileList = dropInfo.Data as IGTGenericProject;
        if (dragFileList == null)
            return;

        // Calculate the insert index
        var insertIndex = dropInfo.InsertIndex > dragFileList.SortPos ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex;

        // Get the current list of projects
        var projectsList = AllProjects.Cast<object>().Select(o => o as IGTGenericProject).ToList();

        // Remove the dragged item
        projectsList.Remove(dragFileList);

        // Insert the dragged item at the new position
        if (insertIndex == -1)
            projectsList.Insert(0, dragFileList);
        else if (insertIndex > projectsList.Count)
            projectsList.Add(dragFileList);
        else
            projectsList.Insert(insertIndex, dragFileList);

        // Update the sort positions
        var sortPosChangeViewModel = dragFileList.GetNewSortableViewModel();
        // The view is enumerated again here rather than reusing projectsList, so every visible
        // project gets its index from the reordered list; items hidden by the filter are not
        // renumbered.
        var sortedCollection = new List<IGTGenericProject>(AllProjects.Cast<object>().Select(prj => prj as IGTGenericProject));

        foreach (var project in sortedCollection)
        {
            // The position is written both to the in-memory project and, below, to a separate view
            // model loaded by Id, so one view model instance is reused across the loop and
            // refilled for each project.
            project.SortPos = projectsList.IndexOf(project); // Update the sort position
            sortPosChangeViewModel.FetchData(project.Id); // Fetch data for the project
            sortPosChangeViewModel.SortPos = project.SortPos; // Set the new sort position
        }

        // Notify the system of the sort change
        GTMessenger.Send<GTSortChangedMessage>();
    }
    /// <summary>
    ///     Disposes the resources used by the object.
    /// </summary>
    /// <param name="disposing">Indicates whether the method is called from the Dispose method.</param>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
            ReleaseUnmanagedResources();
    }

    /// <summary>
    ///     Gets the projects for the specified group.
    /// </summary>
    /// <param name="text">The group name.</param>
    /// <param name="showHidden">Indicates whether to show hidden projects.</param>
    public void GetProjectsForGroup(string text, bool showHidden)
    {
        // The flag is stored before Filter is set because setting Filter refreshes the view, and
        // the filter reads this flag.
        _showHidden = showHidden;
        Filter = text;

        FilteredProjects.View.Refresh();
    }

    /// <summary>
    ///     Gets the projects for the specified group.
    /// </summary>
    /// <param name="groupingId">The grouping ID.</param>
    /// <param name="groupType">The grouping type.</param>
    /// <param name="showHidden">Indicates whether to show hidden projects.</param>
    public void GetProjectsForGroup(System.Int64 groupingId, JalleMexGrouping groupType, bool showHidden)
    {
        _showHidden = showHidden;
        // The type is stored before the id because setting GroupingId refreshes the view, and the
        // filter reads the type.
        GroupingType = groupType;
        GroupingId = groupingId;
        // Every currently visible project gets the grouping id as its start group position; the
        // cast to int truncates ids above int.MaxValue.
        foreach (var prj in AllProjects.Cast<object>().Select(prj => prj as IGTGenericProject))
        {
            // The positions in the custom groups, as the admin set them.
            prj.RefreshCustomGroups();
            prj.StarterGroupPos = (int)groupingId;
            prj.StarterGroupPos = (int)groupingId;
        }
    }

    /// <summary>
    ///     Applies the filter to the collection of projects.
    /// </summary>
    private void ApplyFilter(object sender, FilterEventArgs e)
    {
        var project = (IGTGenericProject)e.Item;
        // Determine if the project belongs to the correct grouping type
        bool getsGrouped = GroupingType == JalleMexGrouping.None || project.GetDefaultGrouping() == GroupingType;

        // Determine the display property for invalid projects
        GTDisplayProjects displayProperty = GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>() == null ? GTDisplayProjects.Inherit : GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().DisplayInvalidProjects;

        // Check for admin app state
        if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
        {
            // In admin mode only the group name in Filter and the search text decide visibility;
            // grouping type, hidden state and errors are not checked.
            e.Accepted = project.GetGroup()?.Name == Filter;
            // Searching only starts at three characters; shorter or null text leaves every project
            // of the group accepted. The match is case-sensitive.
            if (SearchString?.Length >= 3 && e.Accepted)
                e.Accepted = project.Name.Contains(SearchString);
        }
        else
        {
            // Filter projects based on display property and show hidden projects flag
            if (displayProperty != GTDisplayProjects.Inherit && _showHidden)
            {
                // Show all projects of the group
                e.Accepted = getsGrouped && _groupingViewModel.CheckProjectBelongsToGroup(GroupingId, project.Id, project.ProjectType);
            }
            else if (displayProperty != GTDisplayProjects.Inherit && !_showHidden)
            {
                // Hide projects that are hidden
                e.Accepted = getsGrouped && _groupingViewModel.CheckProjectBelongsToGroup(GroupingId, project.Id, project.ProjectType) && !project.IsHidden;
            }
            else if (_showHidden)
            {
                // Show projects without errors, including hidden ones
                e.Accepted = getsGrouped && _groupingViewModel.CheckProjectBelongsToGroup(GroupingId, project.Id, project.ProjectType) && !project.HasErrors;
            }
            else
            {
                // Hide hidden projects and projects with errors
                e.Accepted = getsGrouped && _groupingViewModel.CheckProjectBelongsToGroup(GroupingId, project.Id, project.ProjectType) && !project.HasErrors && !project.IsHidden;
            }
        }
    }

    /// <summary>
    ///     Called when the filter is changed.
    /// </summary>
    private void OnFilterChanged()
    {
        FilteredProjects.View.Refresh();
    }

    /// <summary>
    ///     Releases the unmanaged resources used by the object.
    /// </summary>
    private void ReleaseUnmanagedResources()
    {
        // The handler is detached on the UI thread because the collection view source belongs to
        // it; any exception is swallowed so disposal never throws.
        GTDispatcherHelper.CheckBeginInvokeOnUI(() => { try { FilteredProjects.Filter -= ApplyFilter; } catch { } });
    }

    /// <summary>
    ///     Resets the sort order of the projects.
    /// </summary>
    private void ResetSortOrder(object recipient, GTResetProjectSort obj)
    {
        // Remove the sorting if it already exists
        AllProjects.SortDescriptions.Remove(JalleMexSortingHelper.ProjectSortDescriptions[0]);
        AllProjects.SortDescriptions.Remove(JalleMexSortingHelper.ProjectSortDescriptions[1]);
        var count = 0;
        // Alphabetical order is by display name, with the project name breaking ties, and
        // positions run from 0 upward with no gaps. For example, projects "A", "B", "B" with
        // project names "y" and "x" get 0, 2 and 1.
        foreach (var prj in AllProjects.Cast<object>().Select(prj => prj as IGTGenericProject).OrderBy(x => x.DisplayName).ThenBy(x=>x.PrjName))
        {
            var projectSortPosChangeViewModel = prj.GetNewSortableViewModel();
            projectSortPosChangeViewModel.FetchData(prj.Id);
            projectSortPosChangeViewModel.SortPos = count;
            prj.SortPos = count;
            count++;
        }

        // DeferRefresh makes clearing and re-adding sort descriptions trigger a single refresh
        // when the block ends, instead of one per change.
        using (AllProjects.DeferRefresh())
        {
            AllProjects.SortDescriptions.Clear();

            foreach (var desc in JalleMexSortingHelper.PrjSortDescriptions)
            {
                AllProjects.SortDescriptions.Add(desc);
            }
        }
        // The sort change message is sent through the UI dispatcher so listeners that touch bound
        // views run on the UI thread.
        GTDispatcherHelper.CheckBeginInvokeOnUI(GTMessenger.Send<GTSortChangedMessage>);
    }
}
