using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// The bar of a Creo project in the starter: buttons that open its information flyout
    /// (GTCreoInformation) at the information or licence tab and, for a user who may analyse
    /// projects, its configuration analysis (AnalyzeMainWindow), and its language choice.
    /// </summary>
    public partial class GTCreoCustomizationUi : UserControl
    {
        public GTCreoCustomizationUi(GTCreoInfoViewModel model)
        {
            InitializeComponent();
            DataContext = model;

            // The language box is shown only when the value is exactly Yes.
            if (model.LangIsSelectable != GTYesNo.Yes) LangSelectable.Visibility = Visibility.Collapsed;
            PrjInfo.Visibility = GTGlobals.UserRights.CanSeeProjectInformation ? Visibility.Visible : Visibility.Collapsed;
            LicButton.Visibility = GTGlobals.UserRights.CanSeeLicenses ? Visibility.Visible : Visibility.Collapsed;
            AnalyzeButton.Visibility = GTGlobals.UserRights.CanSeeAnalyze ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Analyze_Click(object sender, RoutedEventArgs e)
        {
            new AnalyzeMainWindow((GTCreoInfoViewModel)DataContext, Ioc.Default.GetService<JalleMexRegistry>()).Show();
            e.Handled = true;
        }

        /// <summary>
        /// Marks the double click handled so it does not bubble to parent handlers.
        /// </summary>
        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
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
