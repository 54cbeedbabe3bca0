/*
 * Code-behind for a control bound to a GTModelingViewModel. The constructor sets the DataContext
 * and hides sections based on the model's language flag and the current user's rights in
 * GTGlobals.UserRights. Each of the three buttons sends a GTShowAppInformation message through
 * GTMessenger with a different index: 0 for project info, 1 for licenses and 2 for customization.
 * The view that listens for the message decides what to show.
 */
using GARDENOR.Properties;
using Shared.Enums.ELROTRA;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    public partial class GTModelingCustomizationUi : UserControl
    {
        #region CONSTRUCTOR

        public GTModelingCustomizationUi(GTModelingViewModel model)
        {
            InitializeComponent();

            DataContext = model;
            // The language selector stays visible only when the flag is exactly Yes. Any other
            // value collapses it.
            if (model.LangIsSelectable != GTYesNo.Yes) LangSelectable.Visibility = Visibility.Collapsed;
            CustomizationUi.Visibility = GTGlobals.UserRights.CanSeeUserCustomUi ? Visibility.Visible : Visibility.Collapsed;
            PrjInfo.Visibility = GTGlobals.UserRights.CanSeeProjectInformation ? Visibility.Visible : Visibility.Collapsed;
            LicButton.Visibility = GTGlobals.UserRights.CanSeeLicenses ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        private void CustomizationUi_Click(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowAppInformation(true, 2));
            e.Handled = true;
        }

        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only marks the double-click as handled, so it stops bubbling to parent elements.
            e.Handled = true;
        }

        private void License_Click(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowAppInformation(true, 1));
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowAppInformation(true, 0));
            e.Handled = true;
        }
    }
}
