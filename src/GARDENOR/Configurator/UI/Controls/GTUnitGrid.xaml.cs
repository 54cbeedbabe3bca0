using GARDENOR.Shared.DB;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.Shared.ViewModel.Group;
using Shared.ViewModel;

namespace GARDENOR.Configurator.UI.Controls
{
    /// <summary>
    /// The settings of the unit selected in the unit tree (GTMultiUnitTreeControl): name, comment,
    /// type, config folder, authorization group and lock, saved by GTUnitViewModel on each change.
    /// </summary>
    public partial class GTUnitGrid : GTUserControl
    {
        public GTUnitGrid(IGTConfigGroup unit) : base(unit.Id, unit.AccessGroupType)
        {
            // The XAML creates the view model as DataContext, so it exists only after this call.
            InitializeComponent();
            NameBox.Header = unit.Name;
            (DataContext as GTUnitViewModel)?.FetchData(GTDataBase.GetInstance().GetUnitGroup(unit.Id));
        }
    }
}
