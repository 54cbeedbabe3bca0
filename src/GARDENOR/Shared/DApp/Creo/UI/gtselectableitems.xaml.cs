/*
 * Shows an options collection in a grid that hides read-only entries, flips an entry's enabled
 * flag when its row is selected, and shows the third column only while some entry has licenses.
 * The constructor hooks the view filter and the collection-change handler, which rechecks that
 * column on each change.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GARDENOR.Shared.DApp.ViewModel;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// Interaction logic for GTSelectableItems.xaml
    /// </summary>
    public partial class GTSelectableItems
    {
        public GTSelectableItems(ObservableCollection<JalleMexOptionsInfo> m)
        {
            InitializeComponent();
            MyGrid.ItemsSource = m;
            // The filter is set on the collection's shared default view, so other bindings to the
            // same collection also lose read-only entries.
            if (CollectionViewSource.GetDefaultView(MyGrid.ItemsSource) is CollectionView view)
                view.Filter += FilterModel;
            m.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            if (!m.Any(x => x.HasLicenses)) MyGrid.Columns[2].Visibility = Visibility.Collapsed;
        }

        private void DataGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            var dataGrid = (DataGrid) sender;
            // Commits a pending row edit so that unloading does not drop it.
            dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        private bool FilterModel(object obj)
        {
            return obj is JalleMexOptionsInfo m && !m.IsReadOnly;
        }

        private void GTSelectableItems_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        private void MyGrid_OnSelected(object sender, RoutedEventArgs e)
        {
            // Clearing cells first lets a later click on the same row raise selection again and
            // toggle the flag once more.
            MyGrid.UnselectAllCells();
            if (!(e is SelectionChangedEventArgs args)) return;
            if (args.AddedItems.Count == 0) return;
            if (!(args.AddedItems[0] is JalleMexOptionsInfo m)) return;
            if (!m.IsVisible) return;
            m.EnabledConfig = !m.EnabledConfig;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (MyGrid.ItemsSource is ObservableCollection<JalleMexOptionsInfo> m)
                MyGrid.Columns[2].Visibility = m.Any(x => x.HasLicenses) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
