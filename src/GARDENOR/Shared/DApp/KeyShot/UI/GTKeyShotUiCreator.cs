/*
 * Pairs the KeyShot customization and information controls with GTKeyShotModel through the generic
 * UI creator, passing the model to its base.
 */
using AutoProjectApp.DApp;
using GARDENOR.Shared.DApp.Creo.UI;

namespace GARDENOR.Shared.DApp.KeyShot.UI
{
    public class GTKeyShotUiCreator : GTGenericAppUiCreator<GTKeyShotCustomizationUI, GTKeyShotInformation,
        GTKeyShotModel>
    {
        public GTKeyShotUiCreator(GTKeyShotModel model) : base(model)
        {
        }
    }
}
