/*
 * Code-behind for the Geomagic Design X customization control. It binds the view model, absorbs
 * double-clicks on language entries and requests the app information view through the messenger.
 */
using MahApps.Metro.IconPacks;
using NLog;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.GeomagicDesignX.UI
{
    public partial class GTGeomagicDesignXCustomizationUI : UserControl
    {
        public GTGeomagicDesignXCustomizationUI(GTGeomagicDesignXViewModel model)
        {
            this.InitializeComponent();

            this.DataContext = model;
        }

        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the double-click from reaching parent handlers.
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowAppInformation(true));
            e.Handled = true;
        }
    }
}
