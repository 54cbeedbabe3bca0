/*
 * Shows sync-server settings for one id: a new GTSyncServerViewModel becomes the DataContext and
 * fetches data for _id at once and on every GTDatabaseLoaded message, and the help browser is
 * pointed at the sync page.
 */
using GARDENOR.Shared.UI.Generics;
using System.Windows.Controls;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    public partial class GTSyncServerControl : GTUserControl
    {
        public GTSyncServerControl( long id, string name, GTAccessGroupType type ) : base( id, type )
        {
            InitializeComponent();

            // Default controls
            NameBox.Header = name;

            var viewModel = new GTSyncServerViewModel();
            this.DataContext = viewModel;
            GTMessenger.Register<GTDatabaseLoaded>( this, FetchData );

            GTMessenger.Send( new GTHelpBrowseMessage( "config_sync.html" ) );

            // Editable whenever ShowConfigPath is off; with it on, only the Standard access group
            // type stays editable.
            viewModel.IsEditable = !GTGlobals.ShowConfigPath || ( ( GTGlobals.ShowConfigPath && type == GTAccessGroupType.Standard ) ? true : false );
            
            FetchData();
        }

        // On message
        private void FetchData( object recipient = null, GTDatabaseLoaded obj = null )
        {
            (this.DataContext as GTSyncServerViewModel)?.FetchData( _id );
        }
    }
}
