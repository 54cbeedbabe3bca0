/*
 * Shows the Creo start settings page for one access-group entry, bound to a caller-supplied
 * GTCreoViewModel. The constructor fills the PSF sync combo box once. It subscribes to
 * GTDatabaseLoaded and then fetches. Each fetch reloads the shared view model and also builds a
 * new GTPsfGroupViewModel for the same id and type, which it binds to PsfKeys. Tab changes send
 * help-page messages, and the grid handlers commit rows and clear selections.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Api.Enums.ELROTRA;
using Shared.Enums;

namespace GARDENOR.Configurator.UI
{
    public partial class GTCreoStartControl
    {

        public GTCreoStartControl(long id, GTAccessGroupType type, string name, GTCreoViewModel model) :
            base(id, type)
        {
            // Must be called first
            InitializeComponent();
            DataContext = model;
            GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);

            // Lists every GTPsfSyncType value once, ordered by what GetDisplayNameAttribute
            // returns. The list is set only here, so database loads do not rebuild it.
            PsfSyncComboBox.ItemsSource = System.Enum.GetValues(typeof(GTPsfSyncType)).Cast<GTPsfSyncType>().OrderBy(e => e.GetDisplayNameAttribute()).ToList();

            NameBlock.Header = name;
            FetchData();
        }

        private void Browse(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not TabControl)
                return;

            // Maps tab indexes 0 to 3 to their help pages. Other indexes send no message.
            switch ((sender as TabControl).SelectedIndex)
            {
                case 0:
                    GTMessenger.Send(new GTHelpBrowseMessage("config_creo_app.html"));
                    break;
                case 1:
                    GTMessenger.Send(new GTHelpBrowseMessage("config_creo_start.html"));
                    break;
                case 2:
                    GTMessenger.Send(new GTHelpBrowseMessage("config_creo_cleanup.html"));
                    break;
                case 3:
                    GTMessenger.Send(new GTHelpBrowseMessage("config_creo_write.html"));
                    break;
            }
        }

        private void CancelEdit(object sender, RoutedEventArgs e)
        {
            var grid = (DataGrid)sender;
            // Commits the edited row and exits editing mode. A sender that is not a DataGrid makes
            // the cast throw.
            grid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
        {
            (DataContext as GTCreoViewModel)?.FetchData(_id, _type);
            // A fresh GTPsfGroupViewModel is built and fetched on every call, so each
            // GTDatabaseLoaded replaces the PsfKeys source instead of refreshing the earlier
            // instance.
            var psfvm = new GTPsfGroupViewModel();
            psfvm.Fetch(_id, _type);
            PsfKeys.ItemsSource = psfvm;
        }

        private void LicGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unhighlight the grid row selections. Would be ideal to set SelectionMode="None", but that control is disabled as well
            (sender as DataGrid)?.UnselectAllCells();
        }
    }
}
