/*
 * Ties the Illustrate customization control, the information view and the Illustrate view model
 * into the generic app UI creator.
 */
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.Illustrate.UI;
using AutoProjectApp.DApp;
using JetBrains.Annotations;

namespace GARDENOR.Shared.DApp.Illustrate.UI {
    public class GTIllustrateUiCreator : GTGenericAppUiCreator<GTIllustrateCustomizationUI, GTIllustrateInformation, GTIllustrateViewModel> {
        public GTIllustrateUiCreator([NotNull] GTIllustrateViewModel model) : base(model) { }
    }
}
