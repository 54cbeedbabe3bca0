/*
 * Code-behind for the Illustrate customization control, with the given view model as its
 * DataContext. It also handles two UI events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.Illustrate.UI {
    public partial class GTIllustrateCustomizationUI : UserControl {
        public GTIllustrateCustomizationUI(GTIllustrateViewModel model) {
            InitializeComponent();
            DataContext = model;
        }

        /// <summary>
        /// Marking the double-click handled stops it from reaching parent elements.
        /// </summary>
        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) { e.Handled = true; }

        private void PrjInfo_Click(object sender, RoutedEventArgs e) {
            // Sends a show-app-information message and marks the click handled so it goes no
            // further.
            GTMessenger.Send(new GTShowAppInformation(true, 0));

            e.Handled = true;
        }
    }
}
