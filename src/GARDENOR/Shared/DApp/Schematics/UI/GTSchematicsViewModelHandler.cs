using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.Schematics.UI
{
    /// <summary>
    /// The Creo Schematics view model handler adds nothing to the generic handler.
    /// </summary>
    public class GTSchematicsViewModelHandler : GTGenericViewModelHandler<GTSchematicsModel>
    {
        public GTSchematicsViewModelHandler() : base()
        {
        }
    }
}
