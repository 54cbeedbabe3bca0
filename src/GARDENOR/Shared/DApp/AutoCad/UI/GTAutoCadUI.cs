/*
 * Ties the AutoCAD customization view to its model, and the creator hands that model to the
 * generic UI base. The handlers mark their events handled, and the info button sends a message
 * asking to show app information.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AutoProjectApp.DApp;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.AutoCad.UI
{
    public class GTAutoCadUiCreator : GTGenericAppUiCreator<GTAutoCadCustomizationUI, GTAutoCadInformation, GTAutoCadModel>
    {
        public GTAutoCadUiCreator(GTAutoCadModel model) : base(model)
        {
        }
    }

    public partial class GTAutoCadCustomizationUI : UserControl
    {
        public GTAutoCadCustomizationUI(GTAutoCadModel model)
        {
            InitializeComponent();
            DataContext = model;
        }

        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the double-click from bubbling to parent handlers.
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowAppInformation(true, 0));
            e.Handled = true;
        }
    }
}
