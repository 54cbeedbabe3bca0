/*
 * Code-behind for the project administration view of one project id, which the base GTUserControl
 * receives with the Project access group type. The constructor loads data into the view model when
 * the XAML DataContext is a GTModelingProjectViewModel, and points the help browser at the model
 * page. Tab changes then send the matching help page. SetEnvPresenter lets a caller place an
 * environment settings control into EnvPresenter.
 */
using GARDENOR.Configurator.UI;
using GARDENOR.Shared.UI.Generics;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using System.Windows.Controls;
using GARDENOR.Configurator.UI.Controls.Projects;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    /// <summary>
    /// Interaction logic for GTModelingProjectAdminUi.xaml
    /// </summary>
    public partial class GTModelingProjectAdminUi : GTUserControl
    {
        public GTModelingProjectAdminUi(long id) : base(id, GTAccessGroupType.Project)
        {
            InitializeComponent();

            (DataContext as GTModelingProjectViewModel)?.FetchData(id);
            // Sends the same page used for tab index 0, so help matches the initially selected
            // tab.
            GTMessenger.Send(new GTHelpBrowseMessage("proj_ced_model.html"));
        }

        public void SetEnvPresenter(GTPrjEnvSettingsControl prjEnvSettingsControl)
        {
            EnvPresenter.Content = prjEnvSettingsControl;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns early when the handler is attached to anything other than a TabControl.
            if (!(sender is TabControl tabControl)) return;

            // Indices outside 0 to 4 send nothing, so the help browser keeps showing its last
            // page.
            switch (tabControl.SelectedIndex)
            {
                case 0: GTMessenger.Send(new GTHelpBrowseMessage("proj_ced_model.html")); 
                    break;
                case 1: GTMessenger.Send(new GTHelpBrowseMessage("proj_ced_start.html")); 
                    break;
                case 2: GTMessenger.Send(new GTHelpBrowseMessage("config_ced_wt.html")); 
                    break;
                // Tabs 2 and 3 share the same help page.
                case 3: GTMessenger.Send(new GTHelpBrowseMessage("config_ced_wt.html")); 
                    break;
                case 4: GTMessenger.Send(new GTHelpBrowseMessage("proj_variables.html")); 
                    break;
            }
        }
    }
}
