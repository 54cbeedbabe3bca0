using System.Windows;

namespace GARDENOR.Shared.DApp
{
    /// <summary>
    /// Makes the views of a project: its admin view, its customisation view and its information.
    /// </summary>
    public interface IGTAppUiCreator
    {
        UIElement AdmUi { get; }

        UIElement Cui { get; }

        UIElement CreateInfoUi(object model);
    }
}
