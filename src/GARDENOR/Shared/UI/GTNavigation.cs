using System;
using System.Windows.Controls;

namespace GARDENOR.Shared.UI
{
    /// <summary>
    /// The frame the main window shows its pages in; the menu navigates it.
    /// </summary>
    public static class GTNavigation
    {
        public static Frame Frame { get; set; }

        /// <summary>
        /// Shows the page; extraData is the menu item that asked for it, handed on with the
        /// navigation.
        /// </summary>
        public static bool Navigate(Uri destination, object extraData) => Frame?.Navigate(destination, extraData) ?? false;

        public static void GoBack()
        {
            if (Frame?.CanGoBack == true) Frame.GoBack();
        }
    }
}
