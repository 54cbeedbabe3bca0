/*
 * Binds the generic UI creator to the Creo View customization and information views and passes the
 * model to the base class.
 */
using AutoProjectApp.DApp;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.CreoView.UI;

namespace GARDENOR.Shared.DApp.CreoView.UI {
    public class GTCreoViewUiCreator : GTGenericAppUiCreator<GTCreoViewCustomizationUI, GTCreoViewInformation, GTCreoViewViewModel> {
        public GTCreoViewUiCreator(GTCreoViewViewModel model) : base(model) {
        }
    }
}
