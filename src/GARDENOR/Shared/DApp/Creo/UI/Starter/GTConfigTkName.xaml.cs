/*
 * Shows four add-on collections in four list views and collapses the section of any collection
 * that is empty. Mouse-wheel input over the lists is swallowed and re-raised as a MouseWheel event
 * on the nearest enclosing ScrollViewer, which FindParent finds by walking up the visual tree.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GARDENOR.ViewModel;

namespace GARDENOR.Shared.DApp.Creo.UI.Starter
{
    /// <summary> Interaction logic for GTConfigTkName.xaml </summary>
    public partial class GTConfigTkName : UserControl
    {
        /// <inheritdoc />
        public GTConfigTkName(IEnumerable<GTAddOnViewModel> prjModel, IEnumerable<GTAddOnViewModel> txtModel, IEnumerable<GTAddOnViewModel> globalModel, IEnumerable<GTAddOnViewModel> altPathModel)
        {
            InitializeComponent();
            TkView.ItemsSource = prjModel;
            TkTxtView.ItemsSource = txtModel;
            TkDataView.ItemsSource = globalModel;
            TkAltPathView.ItemsSource = altPathModel;

            if (!prjModel.Any())
                prj.Visibility = Visibility.Collapsed;
            if (!txtModel.Any())
                creo.Visibility = Visibility.Collapsed;
            if (!globalModel.Any())
                global.Visibility = Visibility.Collapsed;
            if (!altPathModel.Any())
                altPath.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Marking the preview handled stops the inner control from scrolling. The copied event is
        /// raised on the ScrollViewer around this whole control, searched from this rather than
        /// sender, and is dropped if there is none.
        /// </summary>
        private void SearchModeConfig_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent, Source = e.Source
            };

            e.Handled = true;
            ScrollViewer? scrollViewer = FindParent<ScrollViewer>(this);
            scrollViewer?.RaiseEvent(eventArg);
        }

        /// <summary>
        /// Starts at the child's parent, so child itself is never returned, and stops at the first
        /// ancestor that is both a FrameworkElement and a T. Reaching the root, a null child or any
        /// exception from VisualTreeHelper.GetParent yields null.
        /// </summary>
        private static T? FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                if (child == null) return null;
                T? parent = null;

                DependencyObject? parentObject = VisualTreeHelper.GetParent(child);
                do
                {
                    if (parentObject is FrameworkElement && parentObject is T)
                    {
                        parent = (T)parentObject;

                        break;
                    }
                    if (parentObject != null) parentObject = VisualTreeHelper.GetParent(parentObject);
                } while (parentObject != null);


                return parent;
            }
            catch
            {
                return null;
            }
        }
    }
}
