/*
 * Specialises the generic view-model handler for GTModelingViewModel.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    public class GTModelingViewModelHandler : GTGenericViewModelHandler<GTModelingViewModel>
    {
    }
}
