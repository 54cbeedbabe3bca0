/*
 * Specializes the generic view model handler for the KeyShot model type.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.KeyShot.UI {

    public class GTKeyShotViewModelHandler : GTGenericViewModelHandler<GTKeyShotModel> {

        #region Constructors and Destructors

        public GTKeyShotViewModelHandler() {
        }

        #endregion Constructors and Destructors
    }
}
