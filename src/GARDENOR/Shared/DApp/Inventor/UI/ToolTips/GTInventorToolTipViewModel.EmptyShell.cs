using GARDENOR.Shared.ViewModel;

namespace GARDENOR.Shared.DApp.Inventor.UI.ToolTips
{
    public partial class GTInventorToolTipViewModel : GTAbstractToolTipViewModel
    {
    }
}
