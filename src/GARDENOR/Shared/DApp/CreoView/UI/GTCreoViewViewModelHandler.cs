/*
 * Specializes the generic view model handler to GTCreoViewViewModel and adds no state or behavior
 * of its own.
 */
using PostSharp.Patterns.Model;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.CreoView.UI
{
    public class GTCreoViewViewModelHandler : GTGenericViewModelHandler<GTCreoViewViewModel>
    {
        public GTCreoViewViewModelHandler()
        {
        }
    }
}
