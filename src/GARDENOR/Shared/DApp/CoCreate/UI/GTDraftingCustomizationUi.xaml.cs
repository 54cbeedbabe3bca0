/*
 * Code-behind for a customization control bound to the shared drafting view model. It stops
 * double-clicks on language items from spreading further and asks, through the messenger, for the
 * app information to be shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GARDENOR.Shared.DApp.CedDrafting.UI;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    public partial class GTDraftingCustomizationUi : UserControl
    {
        public GTDraftingCustomizationUi(GTDraftingViewModel model)
        {
            InitializeComponent();
            this.DataContext = model;
        }

        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps this double-click from reaching handlers on parent
            // elements.
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e)
        {
            // The request is broadcast as a message, so whichever listener handles it shows the
            // information.
            GTMessenger.Send(new GTShowAppInformation(showAppInfo: true));
            e.Handled = true;
        }
    }
}
