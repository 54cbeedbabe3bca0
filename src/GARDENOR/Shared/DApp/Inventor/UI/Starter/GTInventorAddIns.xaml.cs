/*
 * Binds five lists of add-on view models to their own list views and collapses the matching
 * element of any list that is empty. Mouse-wheel previews reaching the handler are marked handled
 * and re-raised as a plain MouseWheel event on the nearest ScrollViewer ancestor, so the outer
 * scroll area moves instead of an inner list.
 */
using GARDENOR.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GARDENOR.Shared.DApp.Inventor.UI.Starter
{
    /// <summary>
    /// Interaktionslogik für GTInventorAddIns.xaml
    /// </summary>
    public partial class GTInventorAddIns : UserControl
    {
        public GTInventorAddIns(IEnumerable<GTAddOnViewModel> globalIndependent,
            IEnumerable<GTAddOnViewModel> globalDependent, IEnumerable<GTAddOnViewModel> userIndependent,
            IEnumerable<GTAddOnViewModel> userDependent, IEnumerable<GTAddOnViewModel> gardenorAddIns)
        {
            // InitializeComponent has to run first so the named XAML elements exist before their
            // ItemsSource and Visibility are set.
            this.InitializeComponent();
            allUserIndepView.ItemsSource = globalIndependent;
            allUserDepView.ItemsSource = globalDependent;
            userIndepView.ItemsSource = userIndependent;
            userDepView.ItemsSource = userDependent;
            gardenorAddInView.ItemsSource = gardenorAddIns;

            // An empty list collapses its container, while a non-empty one keeps the visibility
            // set in XAML.
            if (!globalIndependent.Any())
                allUserIndependent.Visibility = Visibility.Collapsed;
            if (!globalDependent.Any())
                allUserDependent.Visibility = Visibility.Collapsed;
            if (!userIndependent.Any())
                this.userIndependent.Visibility = Visibility.Collapsed;
            if (!userDependent.Any())
                this.userDependent.Visibility = Visibility.Collapsed;
            if (!gardenorAddIns.Any())
                this.gardenorAddIns.Visibility = Visibility.Collapsed;
        }
        private void SearchModeConfig_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = e.Source
            };
            // Handling the preview keeps the inner control from consuming the wheel, and the copy
            // carries the same delta to the parent instead.
            e.Handled = true;
            var parent = FindParent<ScrollViewer>(this);
            parent?.RaiseEvent(eventArg);
        }

        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                if (child == null) { return default(T); }

                T parent = default(T);

                DependencyObject objParent = VisualTreeHelper.GetParent(child);
                do
                {
                    // Only FrameworkElement ancestors can match here, which a ScrollViewer always
                    // is.
                    if (objParent as FrameworkElement is T)
                    {
                        parent = (T)objParent;
                        break;
                    }

                    // The walk ends at the visual root, where GetParent returns null, leaving
                    // parent as default(T).
                    if( objParent != null)
                        objParent = VisualTreeHelper.GetParent(objParent);
                } while (objParent != null);

                return parent;
            }
            catch
            {
                // Any exception during the walk gives the same result as finding no ancestor.
                return default(T);
            }
        }
    }
}
