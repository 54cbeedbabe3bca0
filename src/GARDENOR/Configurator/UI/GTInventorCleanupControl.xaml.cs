/*
 * Shows the cleanup page for one access group, bound to the given GTInventorViewModel. The view
 * model loads data for the base control's id and type once at construction and again on each
 * GTDatabaseLoaded message.
 */
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.DApp.Inventor.UI;
using GARDENOR.Messages;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTInventorCleanupControl.xaml
    /// </summary>
    public partial class GTInventorCleanupControl : GARDENOR.Shared.UI.Generics.GTUserControl
    {
        public GTInventorCleanupControl(long id, GTAccessGroupType type, string name, GTInventorViewModel model) : base(id, type)
        {
            this.InitializeComponent();
            this.DataContext = model;

            // Registered with this control as recipient, so later database loads refresh the same
            // view model.
            GTMessenger.Register<GTDatabaseLoaded>(this, this.FetchData);

            this.FetchData();

            this.NameBlock.Header = name;
        }

        /// <summary>
        /// Optional parameters let this match the messenger callback and also be called with no
        /// arguments. If DataContext is not a GTInventorViewModel, nothing is fetched.
        /// </summary>
        private void FetchData(object recipient = null, GTDatabaseLoaded obj = null) => (this.DataContext as GTInventorViewModel)?.FetchData(this._id, this._type);

        private void LoadGroup(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ShowGroupSelection(IEnumerable<string> items)
        {
        }
    }
}
