using System;
using System.Windows.Controls;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// The frame of the configuration analysis window, which its menu navigates.
    /// </summary>
    public static class GTCompareNavigation
    {
        public static Frame Frame { get; set; }

        public static bool Navigate(Uri destination, object extraData = null) => Frame?.Navigate(destination, extraData) ?? false;

        public static void GoBack()
        {
            if (Frame?.CanGoBack == true) Frame.GoBack();
        }
    }
}
