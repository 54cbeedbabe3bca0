using System.Collections.ObjectModel;
using GARDENOR.Shared.DB;
using Shared.Threading;

namespace GARDENOR.Configurator.ViewModel;

/// <summary>
/// The unit tree of the configurator: a pseudo root "Standard" whose children are the root units,
/// each with the units aggregated below it.
/// </summary>
public class GTUnitTreeViewModel : ObservableCollection<GTTreeViewUnitItem>
{
    public void Reload()
    {
        var root = new GTTreeViewUnitItem { Id = -1, UnitId = -1, Name = "Standard", IsExpanded = true };
        var db = GTDataBase.GetInstance();
        foreach (var dto in db.GetAllRootUnits())
        {
            root.Children.Add(CreateItem(db, dto, root));
        }

        GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
        {
            Clear();
            Add(root);
        });
    }

    /// <summary>
    /// Removes a node with its subtree from the tree and the database; the pseudo root stays.
    /// </summary>
    public void RemoveFromTree(GTTreeViewUnitItem item)
    {
        if (item.Id == -1) return;

        (item.Parent?.Children ?? (Collection<GTTreeViewUnitItem>)this).Remove(item);
        GTDataBase.GetInstance().RemoveFromMultiUnitTree(item);
    }

    private static GTTreeViewUnitItem CreateItem(IGTDataBase db, global::Shared.DB.DTO.GTTreeViewUnitItemDto dto, GTTreeViewUnitItem parent)
    {
        var item = new GTTreeViewUnitItem { Id = dto.IntId, UnitId = dto.Unit?.IntId ?? 0, Name = dto.Unit?.TxtUnitName, Parent = parent };
        foreach (var child in db.GetChildUnits(dto.IntId))
        {
            item.Children.Add(CreateItem(db, child, item));
        }

        return item;
    }
}
