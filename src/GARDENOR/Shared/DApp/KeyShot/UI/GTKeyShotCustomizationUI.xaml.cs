/*
 * Customization panel bound to the KeyShot model. Double-clicks on the language list are marked
 * handled so they stop there. The info button sends a GTShowAppInformation message through the
 * messenger.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Const;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DApp.KeyShot.UI
{
    /// <summary>
    /// GTKeyShotCustomizationUI.xaml 的互動邏輯
    /// </summary>
    public partial class GTKeyShotCustomizationUI : UserControl
    {
        public GTKeyShotCustomizationUI(GTKeyShotModel model)
        {
            InitializeComponent();
            DataContext = model;
        }

        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps the double-click from reaching handlers on parent
            // elements.
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShowAppInformation());
            e.Handled = true;
        }
    }
}
