/*
 * Typed view-model handler that holds a GTKeyVrModel for the KeyVR app.
 */
namespace GARDENOR.Shared.DApp.KeyVR.UI
{
    using GARDENOR.Shared.DApp.Generic.ViewModel;
    public class GTKeyVrViewModelHandler : GTGenericViewModelHandler<GTKeyVrModel>
    {
        public GTKeyVrViewModelHandler()
        {
        }
    }
}
