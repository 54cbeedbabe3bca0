// Stand-in for gong-wpf-dragdrop (not served here): the drop-target contract that GARDENOR's
// view models implement, the attached properties its views set (an item of an ItemsControl is
// dragged with WPF's DoDragDrop; a drop target hands each drag to its handler; no adorner is
// drawn), and the selection helper it calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// What is being dropped where.
    /// </summary>
    public interface IDropInfo
    {
        object Data { get; }

        /// <summary>
        /// The item under the mouse in the target, or null over its empty space.
        /// </summary>
        object TargetItem { get; }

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

    /// <summary>
    /// IsDragSource lets the items of an ItemsControl be dragged; IsDropTarget hands the drags over
    /// an element to its DropHandler.
    /// </summary>
    public static class DragDrop
    {
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        private const string Format = "GongSolutions.Wpf.DragDrop";

        private static object _pressedItem;

        private static Point _pressPoint;

        public static bool GetIsDragSource(UIElement element) => (bool)element.GetValue(IsDragSourceProperty);

        public static void SetIsDragSource(UIElement element, bool value) => element.SetValue(IsDragSourceProperty, value);

        public static bool GetIsDropTarget(UIElement element) => (bool)element.GetValue(IsDropTargetProperty);

        public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);

        public static IDropTarget GetDropHandler(UIElement element) => (IDropTarget)element.GetValue(DropHandlerProperty);

        public static void SetDropHandler(UIElement element, IDropTarget value) => element.SetValue(DropHandlerProperty, value);

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ItemsControl control)) return;
            control.PreviewMouseLeftButtonDown -= OnPress;
            control.PreviewMouseMove -= OnMove;
            if (!(bool)e.NewValue) return;
            control.PreviewMouseLeftButtonDown += OnPress;
            control.PreviewMouseMove += OnMove;
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element)) return;
            element.AllowDrop = (bool)e.NewValue;
            element.PreviewDragEnter -= OnDrag;
            element.PreviewDragOver -= OnDrag;
            element.PreviewDragLeave -= OnDrag;
            element.PreviewDrop -= OnDrag;
            if (!(bool)e.NewValue) return;
            element.PreviewDragEnter += OnDrag;
            element.PreviewDragOver += OnDrag;
            element.PreviewDragLeave += OnDrag;
            element.PreviewDrop += OnDrag;
        }

        private static void OnPress(object sender, MouseButtonEventArgs e)
        {
            var control = (ItemsControl)sender;
            _pressedItem = ContainerAt(control, e.OriginalSource)?.DataContext;
            _pressPoint = e.GetPosition(control);
        }

        /// <summary>
        /// A move past the system's drag distance with the button still down drags the pressed item.
        /// </summary>
        private static void OnMove(object sender, MouseEventArgs e)
        {
            var control = (ItemsControl)sender;
            // A press that ended without a drag leaves nothing to drag.
            if (e.LeftButton != MouseButtonState.Pressed) _pressedItem = null;
            if (_pressedItem == null) return;
            var distance = e.GetPosition(control) - _pressPoint;
            if (Math.Abs(distance.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(distance.Y) < SystemParameters.MinimumVerticalDragDistance) return;

            var item = _pressedItem;
            _pressedItem = null;
            System.Windows.DragDrop.DoDragDrop(control, new DataObject(Format, item), DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>
        /// Enter and over ask the handler's DragOver for the effect (none refuses the drop), then
        /// leave and drop go to DragLeave and Drop.
        /// </summary>
        private static void OnDrag(object sender, DragEventArgs e)
        {
            var element = (UIElement)sender;
            var handler = GetDropHandler(element);
            if (handler == null) return;

            var info = new DropInfo(element as ItemsControl, e);
            if (e.RoutedEvent == UIElement.PreviewDragLeaveEvent) handler.DragLeave(info);
            else if (e.RoutedEvent == UIElement.PreviewDropEvent) handler.Drop(info);
            else
            {
                if (e.RoutedEvent == UIElement.PreviewDragEnterEvent) handler.DragEnter(info);
                handler.DragOver(info);
                e.Effects = info.Effects;
            }

            e.Handled = true;
        }

        /// <summary>
        /// The innermost item container of the control that holds the element, or null.
        /// </summary>
        private static FrameworkElement ContainerAt(ItemsControl control, object element) =>
            control != null && element is DependencyObject source &&
            ItemsControl.ContainerFromElement(null, source) is FrameworkElement container && control.IsAncestorOf(container)
                ? container
                : null;

        private sealed class DropInfo : IDropInfo
        {
            /// <summary>
            /// The insert index is the position of the item under the mouse among its neighbours,
            /// one further in its lower half, and the end of the list over empty space.
            /// </summary>
            public DropInfo(ItemsControl control, DragEventArgs e)
            {
                Data = e.Data.GetData(Format);
                var container = ContainerAt(control, e.OriginalSource);
                TargetItem = container?.DataContext;
                var owner = container == null ? control : ItemsControl.ItemsControlFromItemContainer(container);
                if (owner == null) return;
                InsertIndex = container == null
                    ? owner.Items.Count
                    : owner.Items.IndexOf(TargetItem) + (e.GetPosition(container).Y > container.ActualHeight / 2 ? 1 : 0);
            }

            public object Data { get; }

            public object TargetItem { get; }

            public int InsertIndex { get; }

            public Type DropTargetAdorner { get; set; }

            public DragDropEffects Effects { get; set; }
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
