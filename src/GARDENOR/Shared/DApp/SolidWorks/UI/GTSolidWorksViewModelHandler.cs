using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.SolidWorks.UI
{
    /// <summary>
    /// Holds the information view model of a SolidWorks project and its selectable configurations.
    /// </summary>
    public class GTSolidWorksViewModelHandler : GTGenericViewModelHandler<GTSolidWorksInfoViewModel>
    {
    }
}
