using System.Windows.Controls;

namespace GARDENOR.Shared.UI
{
    /// <summary>
    /// The base of the pages the main window's frame shows.
    /// </summary>
    public class GTPage : Page
    {
    }
}
