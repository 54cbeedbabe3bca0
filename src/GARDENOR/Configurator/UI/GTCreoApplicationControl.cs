/*
 * Shows the Creo application settings page for one access-group entry, bound to a GTCreoViewModel
 * passed in by the caller. The constructor sets that view model as DataContext and subscribes to
 * GTDatabaseLoaded, so every database load refetches the entry for _id and _type. It then fetches
 * once itself. Tab changes send the matching help page, and the grid handlers commit row edits and
 * clear highlighted cells.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    public partial class GTCreoApplicationControl
    {

        public GTCreoApplicationControl(long id, GTAccessGroupType type, string name, GTCreoViewModel model) :
            base(id, type)
        {
            // Must be called first
            InitializeComponent();
            DataContext = model;
            // FetchData's default parameters let one method serve both as this message handler and
            // as the direct call at the end of the constructor.
            GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);

            // GetService returns null when no GTPsfGroupViewModel is registered, and the
            // null-conditional call then skips the fetch.
            Ioc.Default.GetService<GTPsfGroupViewModel>()?.Fetch(_id, _type);

            NameBlock.Header = name;
            FetchData();
        }

        private void Browse(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not TabControl)
                return;

            // Tabs 0 to 3 each map to one help page; any other index sends no message.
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
            // Commits the whole row and leaves editing mode. The hard cast throws if this handler
            // is attached to anything but a DataGrid.
            grid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
        {
            (DataContext as GTCreoViewModel)?.FetchData(_id, _type);
        }

        private void LicGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unhighlight the grid row selections. Would be ideal to set SelectionMode="None", but that control is disabled as well
            (sender as DataGrid)?.UnselectAllCells();
        }
    }
}
