using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    /// <summary>
    /// The bar of an Inventor project in the starter: buttons that open its information flyout
    /// (GTInventorInformation) at the information or user configuration tab, and its language
    /// choice.
    /// </summary>
    public partial class GTInventorCustomizationUi : UserControl
    {
        public GTInventorCustomizationUi(GTInventorInfoViewModel model)
        {
            InitializeComponent();
            DataContext = model;

            // The language box is shown only when the value is exactly Yes.
            if (model.LangIsSelectable != GTYesNo.Yes) LangSelectable.Visibility = Visibility.Collapsed;
            PrjInfo.Visibility = GTGlobals.UserRights.CanSeeProjectInformation ? Visibility.Visible : Visibility.Collapsed;
            CustomizationUi.Visibility = GTGlobals.UserRights.CanSeeUserCustomUi ? Visibility.Visible : Visibility.Collapsed;
        }

        private void CustomizationUi_Click(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowAppInformation(true, 1));
            e.Handled = true;
        }

        /// <summary>
        /// Marks the double click handled so it does not bubble to parent handlers.
        /// </summary>
        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowAppInformation(true, 0));
            e.Handled = true;
        }
    }
}
