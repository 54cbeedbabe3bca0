/*
 * Binds the KeyVR customization view, information view and model types into the generic UI
 * creator.
 */
using AutoProjectApp.DApp;
using GARDENOR.Shared.DApp.Creo.UI;

namespace GARDENOR.Shared.DApp.KeyVR.UI {

    public class GTKeyVrUiCreator : GTGenericAppUiCreator<GTKeyVrCustomizationUI, GTKeyVrInformation, GTKeyVrModel> {

        public GTKeyVrUiCreator(GTKeyVrModel model) : base(model) {
        }
    }
}
