/*
 * Write page for an access group, following the same pattern as the start and cleanup controls.
 * The view model in DataContext fetches data for this control's id and type on construction and on
 * each GTDatabaseLoaded message, and the header shows the given name.
 */
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.ViewModel;
using Newtonsoft.Json;
using Shared.DB.Enums;
using Shared.Messages.Impl;
using Shared.Messages;
using System.Windows;
using GARDENOR.Shared.UI.Generics;
using System.Windows.Controls;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTInventorWriteControl.xaml
    /// </summary>
    public partial class GTInventorWriteControl : GARDENOR.Shared.UI.Generics.GTUserControl
    {
        public GTInventorWriteControl(long id, GTAccessGroupType type, string name, GTInventorViewModel model) : base(id, type)
        {
            this.InitializeComponent();
            this.DataContext = model;

            // Registration uses this control as recipient, so every later database load triggers a
            // fresh fetch for the same id and type.
            GTMessenger.Register<GTDatabaseLoaded>(this, this.FetchData);

            this.FetchData();

            this.NameBlock.Header = name;
        }

        /// <summary>
        /// Parameters are optional so one method serves both as the GTDatabaseLoaded handler and as
        /// the constructor's direct call. The null-conditional call skips fetching when DataContext
        /// is not a GTInventorViewModel.
        /// </summary>
        private void FetchData(object recipient = null, GTDatabaseLoaded obj = null) => (this.DataContext as GTInventorViewModel)?.FetchData(this._id, this._type);

        private void LoadGroup(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ShowGroupSelection(System.Collections.Generic.IEnumerable<string> items)
        {
        }
    }
}
