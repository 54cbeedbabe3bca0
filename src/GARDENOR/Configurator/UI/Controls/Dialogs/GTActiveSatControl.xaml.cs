/*
 * Puts the given server configuration view model behind the control and, when asked, points the
 * help browser at the matching page.
 */
using System.Windows.Controls;
using GARDENOR.Shared.ViewModel.Controls;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI.Controls.Dialogs;

public partial class GTActiveSatControl
{
    public GTActiveSatControl(GTBaseServerConfigViewModel model, bool sendHelp = false)
    {
        InitializeComponent();

        DataContext = model;
        if (sendHelp)
            GTMessenger.Send(new GTHelpBrowseMessage("sat_act.html"));
    }
}
