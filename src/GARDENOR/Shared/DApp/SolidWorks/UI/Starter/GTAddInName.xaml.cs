/*
 * Shows the distinct display names of the given add-on view models as the items of AddInView, so
 * add-ons sharing a name appear only once.
 */
using GARDENOR.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace GARDENOR.Shared.DApp.SolidWorks.UI.Starter
{
    /// <summary>
    /// Interaction logic for GTAddInName.xaml
    /// </summary>
    public partial class GTAddInName : UserControl
    {
        public GTAddInName(IEnumerable<GTAddOnViewModel> model)
        {
            InitializeComponent();
            AddInView.ItemsSource = model.Select(x => x.DisplayName).Distinct();
        }
    }
}
