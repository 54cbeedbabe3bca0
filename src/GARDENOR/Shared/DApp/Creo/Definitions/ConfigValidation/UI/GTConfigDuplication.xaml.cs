/*
 * Shows the main window model's configuration options, minus those keyed "mapkey", in a list
 * grouped by key and narrowed by a typed filter. The constructor wraps the options in a view model
 * and uses that view model as both DataContext and the list's items source. It then adds grouping
 * on "Key" to the default collection view, and Filter later swaps the predicate on that same view.
 */
using GARDENOR.Shared.DApp.Creo.App;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;


namespace GARDENOR.Shared.DApp.Creo.Definitions.ConfigValidation.UI
{
    /// <summary>
    /// Interaction logic for GTConfigDuplication.xaml
    /// </summary>
    public partial class GTConfigDuplication : Page
    {
        public GTConfigDuplication()
        {
            InitializeComponent();
            GTDuplicationViewModel _model = new GTDuplicationViewModel(
                    AnalyzeMainWindow.Model
                    .GetConfigData()
                    .Where(x => x.Key != "mapkey")
                    .ToList());
            DataContext = _model;

            Duplications.ItemsSource = _model;

            // GetDefaultView returns the same view for the same source, so this grouping and the
            // predicate set in Filter act on one shared view.
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(Duplications.ItemsSource);
            PropertyGroupDescription groupByPart = new PropertyGroupDescription("Key");
            view?.GroupDescriptions?.Add(groupByPart);
        }

        private void Filter(object sender, TextChangedEventArgs e)
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(Duplications.ItemsSource);

            // Fewer than three characters clears the filter, so "ab" shows every option; "abc"
            // keeps options whose key contains "ABC" in any letter case.
            if (FilterBox.Text.Length < 3)
            {
                view.Filter = null;
            }
            else
            {
                string filter = FilterBox.Text;
                if (filter == "")
                    view.Filter = null;
                else
                    view.Filter = o =>
                    {
                        // Items that are not GTPtcConfigOption are hidden rather than raising an
                        // error.
                        GTPtcConfigOption temp = o as GTPtcConfigOption;
                        if (temp == null)
                            return false;
                        return temp.Key.ToUpper().Contains(filter.ToUpper());
                    };
            }
        }
    }
}
