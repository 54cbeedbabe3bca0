/*
 * Code-behind for the KeyVR customization view, bound to the given model. It marks double-clicks
 * on language items as handled. It also asks, via the messenger, for the app information to be
 * shown.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Const;
using Shared.Messages.Impl;
using Shared.Messages;

namespace GARDENOR.Shared.DApp.KeyVR.UI {

    public partial class GTKeyVrCustomizationUI {

        #region Constructors and Destructors

        public GTKeyVrCustomizationUI(GTKeyVrModel model) {
            InitializeComponent();

            DataContext = model;
        }

        #endregion Constructors and Destructors

        #region Event Handling

        /// <summary>
        /// Marking the event handled stops it bubbling to ancestor double-click handlers.
        /// </summary>
        private void LangSelectable_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            e.Handled = true;
        }

        private void PrjInfo_Click(object sender, System.Windows.RoutedEventArgs e) {
            GTMessenger.Send<GTShowAppInformation>(new GTShowAppInformation(true));
            e.Handled = true;
        }

        #endregion Event Handling
    }
}
