/*
 * Ties the drafting customization UI, drafting information and drafting view model to the generic
 * app UI creator through a passed view model.
 */
using System.Windows;
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.DApp.CedDrafting.UI;

namespace AutoProjectApp.DApp.CedDrafting.UI
{
    public class GTDraftingAppUiCreator : GTGenericAppUiCreator<GTDraftingCustomizationUi, GTDraftingInformation, GTDraftingViewModel>
    {
        public GTDraftingAppUiCreator(GTDraftingViewModel model) : base(model)
        {

        }
    }

}
