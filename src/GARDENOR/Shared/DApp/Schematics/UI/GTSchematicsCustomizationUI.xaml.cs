/*
 * Code-behind for the schematics customization view; its handlers mark mouse and click events
 * handled so they stop bubbling.
 */
using System.Windows;
using System.Windows.Input;
using Shared.Messages.Impl;
using Shared.Messages;

namespace GARDENOR.Shared.DApp.Schematics.UI
{
    /// <summary>
    ///     Interaction logic for GTSchematicsCustomizationUI.xaml
    /// </summary>
    public partial class GTSchematicsCustomizationUI
    {
        public GTSchematicsCustomizationUI(GTSchematicsModel model)
        {
            InitializeComponent();
            DataContext = model;
        }

        /// <summary>
        /// Marking the double-click handled keeps it from reaching parent elements' handlers.
        /// </summary>
        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e)
        {
            // The show-information message goes out through the messenger before the click is
            // marked handled.
            GTMessenger.Send(new GTShowAppInformation(true, 0));
            e.Handled = true;
        }
    }
}
