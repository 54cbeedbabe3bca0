/*
 * Shows the Creo write settings page for one access-group entry, with the caller's GTCreoViewModel
 * as DataContext. After InitializeComponent, the constructor subscribes to GTDatabaseLoaded so
 * later loads refetch the entry for _id and _type. It asks any registered GTPsfGroupViewModel to
 * fetch for the same keys, sets the header and performs a first fetch. Tab changes post help-page
 * messages, and the grid handlers commit row edits and clear selected cells.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.ViewModel;

using GARDENOR.Shared.UI.Generics;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    public partial class GTCreoWriteControl
    {
        public GTCreoWriteControl(long id, GTAccessGroupType type, string name, GTCreoViewModel model) : base(id,
            type)
        {
            // Must be called first
            InitializeComponent();
            DataContext = model;
            // The handler's defaulted parameters match the messenger's recipient-and-message call,
            // and the same method can also be called with no arguments.
            GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);

            // A null result from GetService, when no such service is registered, skips the fetch
            // through the null-conditional call.
            Ioc.Default.GetService<GTPsfGroupViewModel>()?.Fetch(_id, _type);

            NameBlock.Header = name;
            FetchData();
        }

        private void Browse(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not TabControl)
                return;

            // Index 3 selects this page's help topic. An index outside 0 to 3 sends nothing.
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
            // Commits the whole row and ends editing mode. The direct cast throws for any sender
            // other than a DataGrid.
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

        private void LoadGroup(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ShowGroupSelection(IEnumerable<string> items)
        {
        }
    }
}
