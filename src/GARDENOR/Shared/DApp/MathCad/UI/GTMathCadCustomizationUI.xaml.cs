/*
 * Code-behind for the MathCad customization view: binds the given model and turns control events
 * into handled events or messages.
 */
using System.Windows;
using Shared.Messages.Impl;
using Shared.Messages;
using System.Windows.Controls;
using System.Windows.Input;
using GARDENOR.Shared.DApp.KeyVR.UI;

namespace GARDENOR.Shared.DApp.MathCad.UI
{
    /// <summary>
    /// Interaction logic for GTMathCadCustomizationUI.xaml
    /// </summary>
    public partial class GTMathCadCustomizationUI : UserControl
    {
        /// <summary>
        /// Marks the double click as handled so it stops bubbling up to parent controls.
        /// </summary>
        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        public GTMathCadCustomizationUI(GTMathCadModel model)
        {
            InitializeComponent();
            DataContext = model;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e)
        {
            // Asks, through the messenger, for the app information to be shown.
            GTMessenger.Send(new GTShowAppInformation(true, 0));
            e.Handled = true;
        }
    }
}
