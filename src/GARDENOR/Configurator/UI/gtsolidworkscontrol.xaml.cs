/*
 * Top-level SolidWorks configuration page that creates its own view model and passes the four
 * sub-control types, the name, the tree item and the user and computer groups to the base
 * AddContentToTabs. Its override copies the four view collections into matching docks. Selecting a
 * tab sends a help-page message, and data is fetched now and on each GTDatabaseLoaded message.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages.Impl;
using Shared.ViewModel;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for SolidWorksControl.xaml
    /// </summary>
    public partial class GTSolidWorksControl : GTAdminUserControl
    {
        public GTSolidWorksControl(long id, GTAccessGroupType type, string name, GTTreeViewUnitItem item, GTConfigGroup userGroup, GTConfigGroup computerGroup) : base(id, type)
        {
            InitializeComponent();

            // Each instance gets a fresh view model, so the model created here is not shared with
            // other GTSolidWorksControl instances.
            this.DataContext = new GTSolidWorksViewModel();

            AddContentToTabs<GTSolidWorksApplicationControl, GTSolidWorksCleanupControl, GTSolidWorksStartControl, GTSolidWorksWriteControl, GTSolidWorksViewModel>(name, item, userGroup, computerGroup);

            GTMessenger.Register<global::Shared.Messages.GTDatabaseLoaded>(this, FetchData);
            FetchData();
        }

        protected override void AddContentToTabs()
        {
            // Clearing first makes a repeated call replace the dock contents instead of appending.
            // It also detaches each view from its old dock before it is added again, since a WPF
            // element can belong to only one panel.
            ApplicationDock.Children.Clear();
            CleanupDock.Children.Clear();
            StartDock.Children.Clear();
            WriteDock.Children.Clear();

            foreach (var content in ApplicationDockViews)
            {
                ApplicationDock.Children.Add(content);
            }

            foreach (var content in CleanupDockViews)
            {
                CleanupDock.Children.Add(content);
            }

            foreach (var content in StartDockViews)
            {
                StartDock.Children.Add(content);
            }

            foreach (var content in WriteDockViews)
            {
                WriteDock.Children.Add(content);
            }
        }

        #region Content Browser
        private void Browse(object sender, SelectionChangedEventArgs e)
        {
            // The pattern match supplies the TabControl whose SelectedIndex is read, and any other
            // sender is ignored.
            if (!(sender is TabControl tv))
            {
                return;
            }

            // The help page follows tab position, so the second tab (index 1) opens the start
            // page. Any other index, including -1 when nothing is selected, sends nothing.
            switch (tv.SelectedIndex)
            {
                case 0:
                    GTMessenger.Send(new global::Shared.Messages.GTHelpBrowseMessage("config_swx_app.html"));
                    break;
                case 1:
                    GTMessenger.Send(new global::Shared.Messages.GTHelpBrowseMessage("config_swx_start.html"));
                    break;
                case 2:
                    GTMessenger.Send(new global::Shared.Messages.GTHelpBrowseMessage("config_swx_cleanup.html"));
                    break;
                case 3:
                    GTMessenger.Send(new global::Shared.Messages.GTHelpBrowseMessage("config_swx_write.html"));
                    break;
            }
        }
        #endregion

        private void FetchData(object recipient = null, global::Shared.Messages.GTDatabaseLoaded obj = null)
        {
            (DataContext as GTSolidWorksViewModel)?.FetchData(_id, _type);
        }

        private void LoadGroup(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ShowGroupSelection(IEnumerable<string> items)
        {
        }
    }
}
