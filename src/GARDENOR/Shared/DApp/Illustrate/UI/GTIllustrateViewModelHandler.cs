/*
 * Binds the generic view model handler to GTIllustrateViewModel and adds no members.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.Illustrate.UI
{
    public class GTIllustrateViewModelHandler : GTGenericViewModelHandler<GTIllustrateViewModel>
    {
    }
}
