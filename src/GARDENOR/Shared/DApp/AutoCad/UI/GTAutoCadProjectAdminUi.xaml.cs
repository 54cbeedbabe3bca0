/*
 * Code-behind for an AutoCAD project admin control whose tabs each open their own help page. The
 * constructor builds the UI, asks the view model to load the project with the given id, and shows
 * the first tab's help page. A settings control created elsewhere is placed in EnvPresenter
 * through SetEnvPresenter.
 */
using GARDENOR.Configurator.UI;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using System.Windows.Controls;
using GARDENOR.Configurator.UI.Controls.Projects;

namespace GARDENOR.Shared.DApp.AutoCad.UI
{
    public partial class GTAutoCadProjectAdminUi : GTUserControl
    {
        public GTAutoCadProjectAdminUi(long id) : base(id, GTAccessGroupType.Project)
        {
            InitializeComponent();

            (DataContext as GTAutoCadProjectViewModel)?.FetchData(id);
            GTMessenger.Send(new GTHelpBrowseMessage("proj_acad_acad.html"));
        }

        public void SetEnvPresenter(GTPrjEnvSettingsControl prjEnvSettingsControl)
        {
            EnvPresenter.Content = prjEnvSettingsControl;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is TabControl tabControl))
                return;

            // Any other index, including -1 when nothing is selected, sends no message, so the
            // previous help page stays.
            switch (tabControl.SelectedIndex)
            {
                case 0:
                    GTMessenger.Send(new GTHelpBrowseMessage("proj_acad_acad.html"));
                    break;
                case 1:
                    GTMessenger.Send(new GTHelpBrowseMessage("proj_acad_start.html"));
                    break;
                case 2:
                    GTMessenger.Send(new GTHelpBrowseMessage("proj_variables.html"));
                    break;
            }
        }
    }
}
