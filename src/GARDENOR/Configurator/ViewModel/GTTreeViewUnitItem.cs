using System.Collections.ObjectModel;
using Shared.ViewModel;

namespace GARDENOR.Configurator.ViewModel;

/// <summary>
/// One node of the unit tree: Id is the aggregation row (-1 for the pseudo root "Standard"),
/// UnitId the unit it shows.
/// </summary>
public class GTTreeViewUnitItem : GTBindableBaseNoValidation
{
    public long Id { get; set; }

    public long UnitId { get; set; }

    public string Name { get; set; }

    public GTTreeViewUnitItem Parent { get; set; }

    public ObservableCollection<GTTreeViewUnitItem> Children { get; } = new ObservableCollection<GTTreeViewUnitItem>();

    public bool IsExpanded { get; set; }

    public bool IsSelected { get; set; }
}
