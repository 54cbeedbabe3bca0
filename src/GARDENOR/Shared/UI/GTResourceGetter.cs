using System.Windows.Controls;

namespace GARDENOR.Shared.UI
{
    public enum MetroIconSize
    {
        Is16x16Icon = 16,
        Is24x24Icon = 24,
        Is32x32Icon = 32
    }

    /// <summary>
    /// The icons of the menus by name. The icon images are not part of the sources; each is a blank
    /// placeholder of its size (README).
    /// </summary>
    public static class GTResourceGetter
    {
        public static Image GetMetroIcon(string name, MetroIconSize size) =>
            new Image { Width = (int)size, Height = (int)size, ToolTip = name };
    }
}
