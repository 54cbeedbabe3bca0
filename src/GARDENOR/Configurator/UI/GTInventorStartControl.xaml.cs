/*
 * Start page for an access group that binds a GTInventorViewModel. It has the view model fetch
 * data for the base control's id and type when created and whenever a GTDatabaseLoaded message
 * arrives.
 */
using App_Inventor.DApp.Inventor.Enums;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Newtonsoft.Json;
using Shared.DB.Enums;
using Shared.Messages.Impl;
using Shared.Messages;
using System.Windows;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTInventorStartControl.xaml
    /// </summary>
    public partial class GTInventorStartControl : GARDENOR.Shared.UI.Generics.GTUserControl
    {
        public GTInventorStartControl(long id, GTAccessGroupType type, string name, GTInventorViewModel model) : base(id, type)
        {
            this.InitializeComponent();
            this.DataContext = model;
            
            GTMessenger.Register<GTDatabaseLoaded>(this, this.FetchData);

            this.FetchData();

            this.NameBlock.Header = name;
        }
        /// <summary>
        /// Defaulted parameters fit the messenger callback shape and allow the direct call. A
        /// DataContext of any other type means no fetch.
        /// </summary>
        private void FetchData(object recipient = null, GTDatabaseLoaded obj = null) => (this.DataContext as GTInventorViewModel)?.FetchData(this._id, this._type);
    }
}
