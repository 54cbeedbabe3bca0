/*
 * Provides the code-behind for the Creo View customization view. It binds the model, keeps
 * double-clicks on the language selector from bubbling, and asks for the app information view with
 * a message.
 */
using System.Windows;
using System.Windows.Input;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.CreoView.UI {
    public partial class GTCreoViewCustomizationUI {
        public GTCreoViewCustomizationUI(GTCreoViewViewModel model) {
            InitializeComponent();
            DataContext = model;
        }

        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // Marking the event handled stops the routed double-click from reaching parent
            // handlers.
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e) {
            GTMessenger.Send(new GTShowAppInformation(true));
            e.Handled = true;
        }
    }
}
