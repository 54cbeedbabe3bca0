using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.Creo
{
    /// <summary>
    /// Holds the information view model of a Creo project and its selectable configurations.
    /// </summary>
    public class GTCreoViewModelHandler : GTGenericViewModelHandler<GTCreoInfoViewModel>
    {
    }
}
