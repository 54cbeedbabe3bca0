/*
 * Specializes the generic view model handler to hold a GeomagicDesignX view model.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;
using JetBrains.Annotations;

namespace GARDENOR.Shared.DApp.GeomagicDesignX.UI {
    public class
        GTGeomagicDesignXViewModelHandler : GTGenericViewModelHandler<GTGeomagicDesignXViewModel> {
    }
}
