/*
 * Hosts the project-level SolidWorks admin view: it loads the view model's data for the given id
 * and points the help browser at the page for the selected tab.
 */
using System.Windows.Controls;
using GARDENOR.Configurator.UI;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using GARDENOR.Configurator.UI.Controls.Projects;

namespace GARDENOR.Shared.DApp.SolidWorks.UI;

/// <summary>
/// Interaction logic for GTSolidWorksProjectAdminUi.xaml
/// </summary>
public partial class GTSolidWorksProjectAdminUi : GTUserControl
{
    /// <summary>
    /// The base control gets the id with the Project access group; FetchData runs only when the
    /// DataContext is a GTSolidWorksProjectViewModel, and the first tab's help page is sent at
    /// once.
    /// </summary>
    public GTSolidWorksProjectAdminUi(long id) : base(id, GTAccessGroupType.Project)
    {
        InitializeComponent();
        (DataContext as GTSolidWorksProjectViewModel)?.FetchData(id);
        GTMessenger.Send(new GTHelpBrowseMessage("proj_swx_swx.html"));
    }

    public void SetEnvPresenter(GTPrjEnvSettingsControl prjEnvSettingsControl)
    {
        EnvPresenter.Content = prjEnvSettingsControl;
    }

    private void SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var sel = sender as TabControl;
        if (sel == null) return;
        // Tabs 0 to 2 each map to one help page; any other index sends nothing.
        switch (sel.SelectedIndex)
        {
            case 0:
                GTMessenger.Send(new GTHelpBrowseMessage("proj_swx_swx.html"));
                break;
            case 1:
                GTMessenger.Send(new GTHelpBrowseMessage("proj_swx_start.html"));
                break;
            case 2:
                GTMessenger.Send(new GTHelpBrowseMessage("proj_variables.html"));
                break;
        }
    }
}
