using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GARDENOR.Shared.DB;
using GongSolutions.Wpf.DragDrop;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.ViewModel;

namespace GARDENOR.Configurator.ViewModel;

/// <summary>
/// The unit tree of the configurator: a pseudo root "Standard" whose children are the root units,
/// each with the units aggregated below it. A unit dragged from the unit list or a node dragged
/// within the tree goes below the node it is dropped on, and the tree is saved at once.
/// </summary>
public class GTUnitTreeViewModel : ObservableCollection<GTTreeViewUnitItem>, IDropTarget
{
    /// <summary>
    /// The tree is read when it is first asked for, and again for each database loaded.
    /// </summary>
    public GTUnitTreeViewModel()
    {
        Reload();
        GTMessenger.Register<GTDatabaseLoaded>(this, (_, _) => Reload());
    }

    public void Reload()
    {
        var root = Read();
        GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
        {
            Clear();
            Add(root);
        });
    }

    /// <summary>
    /// The tree as the database holds it, below the pseudo root.
    /// </summary>
    internal static GTTreeViewUnitItem Read()
    {
        var root = new GTTreeViewUnitItem { Id = -1, UnitId = -1, Name = "Standard", IsExpanded = true };
        var db = GTDataBase.GetInstance();
        foreach (var dto in db.GetAllRootUnits())
        {
            root.Children.Add(CreateItem(db, dto, root));
        }

        return root;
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

    /// <summary>
    /// A unit of the list or a node of the tree may go below a node when neither that node nor one
    /// of its ancestors shows the unit (so no unit lies below itself, no node moves into its own
    /// branch and the pseudo root never moves) and the node holds no other node of the unit.
    /// </summary>
    internal bool CanDrop(object data, GTTreeViewUnitItem target)
    {
        var unitId = (data as GTTreeViewUnitItem)?.UnitId ?? (data as IGTConfigGroup)?.Id;
        if (target == null || unitId == null) return false;

        for (var node = target; node != null; node = node.Parent)
        {
            if (node.UnitId == unitId) return false;
        }

        return target.Children.All(child => child.UnitId != unitId);
    }

    /// <summary>
    /// Puts a new node for a unit of the list, or the dragged node with its subtree, below the
    /// target where CanDrop allows it; gives whether the tree changed.
    /// </summary>
    internal bool Put(object data, GTTreeViewUnitItem target)
    {
        if (!CanDrop(data, target)) return false;

        if (!(data is GTTreeViewUnitItem item))
        {
            var unit = (IGTConfigGroup)data;
            item = new GTTreeViewUnitItem { UnitId = unit.Id, Name = unit.Name };
        }
        else
        {
            item.Parent.Children.Remove(item);
        }

        item.Parent = target;
        target.Children.Add(item);
        target.IsExpanded = true;
        return true;
    }

    public void DragEnter(IDropInfo dropInfo)
    {
    }

    public void DragOver(IDropInfo dropInfo)
    {
        // A unit of the list is copied into the tree, a node of the tree is moved.
        if (CanDrop(dropInfo.Data, dropInfo.TargetItem as GTTreeViewUnitItem))
            dropInfo.Effects = dropInfo.Data is GTTreeViewUnitItem ? DragDropEffects.Move : DragDropEffects.Copy;
    }

    public void DragLeave(IDropInfo dropInfo)
    {
    }

    public void Drop(IDropInfo dropInfo)
    {
        // The saved tree gives new nodes their rows and moved nodes their new parent.
        if (Put(dropInfo.Data, dropInfo.TargetItem as GTTreeViewUnitItem)) GTDataBase.GetInstance().SaveMultiUnitTree(this);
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
