/*
 * Admin panel for an Inventor project: the constructor loads the project's data into its view
 * model, places a library control in one presenter and sends an initial help page message, while
 * the environment settings control is handed in later by the caller. Switching tabs sends a help
 * page message matching the selected tab.
 */
using System.Windows.Controls;
using GARDENOR.ViewModel;
using GARDENOR.Configurator.UI;
using GARDENOR.Shared.UI.Generics;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using GARDENOR.Configurator.UI.Controls.Projects;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    public partial class GTInventorProjectAdminUi : GTUserControl
    {
        public GTInventorProjectAdminUi(long id) : base(id, GTAccessGroupType.Project)
        {
            InitializeComponent();
            // If the DataContext is not a GTInventorProjectViewModel, the cast yields null and no
            // data is fetched.
            GTInventorProjectViewModel viewModel = DataContext as GTInventorProjectViewModel;
            viewModel?.FetchData(id);

            // The library control is scoped to the same project id and Project access group.
            LibPresenter.Content = new GTInventorLibControl(id, GTAccessGroupType.Project, "");

            GTMessenger.Send(new GTHelpBrowseMessage("proj_swx_swx.html"));
        }

        public void SetEnvPresenter(GTPrjEnvSettingsControl prjEnvSettingsControl)
        {
            EnvPresenter.Content = prjEnvSettingsControl;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events from anything other than a TabControl are ignored.
            if (!(sender is TabControl tabControl)) return;

            // Indices outside 0 to 3, including -1 for no selection, send no help message.
            switch (tabControl.SelectedIndex)
            {
                case 0:
                    GTMessenger.Send(new GTHelpBrowseMessage("proj_inv_inv.html"));
                    break;
                case 1:
                    GTMessenger.Send(new GTHelpBrowseMessage("proj_inv_start.html"));
                    break;
                case 2:
                    GTMessenger.Send(new GTHelpBrowseMessage("proj_inv_libs.html"));
                    break;
                case 3:
                    GTMessenger.Send(new GTHelpBrowseMessage("proj_variables.html"));
                    break;
            }
        }
    }
}
