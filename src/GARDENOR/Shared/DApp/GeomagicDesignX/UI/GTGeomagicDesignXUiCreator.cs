/*
 * Pairs the Geomagic Design X customization and information controls with their view model for the
 * generic UI creator, handing the model to the base.
 */
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.GeomagicDesignX.UI;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using AutoProjectApp.DApp;

namespace GARDENOR.Shared.DApp.GeomagicDesignX.UI
{
    public class GTGeomagicDesignXUiCreator : GTGenericAppUiCreator<GTGeomagicDesignXCustomizationUI, GTGeomagicDesignXInformation, GTGeomagicDesignXViewModel>
    {
        public GTGeomagicDesignXUiCreator(GTGeomagicDesignXViewModel model) : base(model)
        {
        }
    }
}
