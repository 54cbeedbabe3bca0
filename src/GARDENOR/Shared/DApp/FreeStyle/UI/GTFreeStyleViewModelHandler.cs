/*
 * Binds the generic view model handler to the FreeStyle info view model, adding nothing.
 */
using GARDENOR.Shared.DApp.FreeStyle.UI;
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.FreeStyle.UI
{
    public class GTFreeStyleViewModelHandler : GTGenericViewModelHandler<GTFreeStyleInfoViewModel>
    {
    }
}
