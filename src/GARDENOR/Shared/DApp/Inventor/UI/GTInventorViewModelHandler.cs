/*
 * View model handler tied to the Inventor info view model type.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    public class GTInventorViewModelHandler : GTGenericViewModelHandler<GARDENOR.Shared.DApp.Inventor.UI.GTInventorInfoViewModel>
    {
    }
}
