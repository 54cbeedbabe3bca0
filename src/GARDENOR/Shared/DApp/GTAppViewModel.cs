using GARDENOR.Shared.DApp.ViewModel;
using Shared.ViewModel;

namespace GARDENOR.Shared.DApp
{
    /// <summary>
    /// Base of the view models that a GTGenericViewModelHandler holds for a project.
    /// </summary>
    public abstract class GTAppViewModel : GTBindableBaseNoValidation, IGTAppViewModel
    {
    }
}
