using System.Windows.Data;
using GARDENOR.Configurator.UI;

namespace GARDENOR.Shared.ViewModel;

public partial class GTFilteredProjects
{
    /// <summary>
    /// Puts the registry's projects behind the filtered view, sorted by their positions in the
    /// start group and the group, then by position, display name and name, as those change.
    /// </summary>
    private void pcb()
    {
        FilteredProjects = new CollectionViewSource { Source = _projects, IsLiveSortingRequested = true };
        foreach (var description in JalleMexSortingHelper.ProjectSortDescriptions) FilteredProjects.SortDescriptions.Add(description);
        foreach (var property in JalleMexSortingHelper.LiveSortDescriptions) FilteredProjects.LiveSortingProperties.Add(property);
        FilteredProjects.Filter += ApplyFilter;
    }
}
