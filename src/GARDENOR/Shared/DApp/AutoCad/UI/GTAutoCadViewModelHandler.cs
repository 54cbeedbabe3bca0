/*
 * Ties the generic view-model handler to GTAutoCadModel for AutoCAD projects.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.AutoCad.UI
{
    public class GTAutoCadViewModelHandler : GTGenericViewModelHandler<GTAutoCadModel>
    {
    }
}
