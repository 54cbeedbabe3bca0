/*
 * Shows the Creo cleanup settings page for one access-group entry, using the same constructor
 * sequence as the other Creo pages. The supplied GTCreoViewModel becomes the DataContext. A
 * GTDatabaseLoaded subscription refetches the entry for _id and _type on each load, and the
 * constructor also fetches once at the end. Switching tabs sends a help-page message, and grid
 * events commit edits and drop cell selection.
 */
using System.Collections.Generic;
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
    public partial class GTCreoCleanupControl
    {
        public GTCreoCleanupControl(long id, GTAccessGroupType type, string name, GTCreoViewModel model) :
            base(id, type)
        {
            // Must be called first
            InitializeComponent();
            DataContext = model;
            // Registering before the first FetchData call means later database loads keep this
            // page's view model in step without any further wiring.
            GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);

            // If no GTPsfGroupViewModel service is registered, GetService yields null and this
            // fetch is skipped.
            Ioc.Default.GetService<GTPsfGroupViewModel>()?.Fetch(_id, _type);

            NameBlock.Header = name;
            FetchData();
        }

        private void Browse(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not TabControl)
                return;

            // Index 2 is this page's own help topic. Indexes outside 0 to 3 fall through the
            // switch without sending anything.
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
            // Passing true leaves editing mode after the row is committed. Any sender that is not
            // a DataGrid makes the cast throw.
            grid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// If DataContext no longer holds a GTCreoViewModel, the as-cast gives null and nothing is
        /// fetched.
        /// </summary>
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
