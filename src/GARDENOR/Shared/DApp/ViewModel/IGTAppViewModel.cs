namespace GARDENOR.Shared.DApp.ViewModel
{
    /// <summary>
    /// The view model of a project's information and settings (IGTViewModelHandler.GetAppViewModel).
    /// </summary>
    public interface IGTAppViewModel
    {
    }
}
