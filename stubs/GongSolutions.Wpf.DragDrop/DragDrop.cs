// Stand-in for gong-wpf-dragdrop (not served here): the drop-target contract that GARDENOR's
// view models implement, and the selection helper it calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// What is being dropped where.
    /// </summary>
    public interface IDropInfo
    {
        object Data { get; }

        /// <summary>
        /// The index in the target list at which the data would be inserted.
        /// </summary>
        int InsertIndex { get; }

        /// <summary>
        /// The adorner type that shows the drop position (e.g. DropTargetAdorners.Insert).
        /// </summary>
        Type DropTargetAdorner { get; set; }

        DragDropEffects Effects { get; set; }
    }

    public interface IDropTarget
    {
        void DragEnter(IDropInfo dropInfo);

        void DragOver(IDropInfo dropInfo);

        void DragLeave(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }

    /// <summary>
    /// The ways to show where a drop would go.
    /// </summary>
    public static class DropTargetAdorners
    {
        public static Type Insert => typeof(InsertAdorner);

        /// <summary>
        /// A line between the items where the data would be inserted.
        /// </summary>
        public sealed class InsertAdorner
        {
        }
    }
}

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Selects the item in the control; null clears the selection.
        /// </summary>
        public static void SetSelectedItem(this ItemsControl itemsControl, object item)
        {
            switch (itemsControl)
            {
                case Selector selector:
                    selector.SelectedItem = item;
                    break;
                case TreeView treeView:
                    if (item == null)
                    {
                        if (treeView.SelectedItem != null && FindContainer(treeView, treeView.SelectedItem) is TreeViewItem selected)
                        {
                            selected.IsSelected = false;
                        }
                    }
                    else if (FindContainer(treeView, item) is TreeViewItem container)
                    {
                        container.IsSelected = true;
                    }

                    break;
            }
        }

        private static TreeViewItem FindContainer(ItemsControl parent, object item)
        {
            if (parent.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem direct)
            {
                return direct;
            }

            foreach (var child in parent.Items)
            {
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem childContainer && FindContainer(childContainer, item) is TreeViewItem found)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
