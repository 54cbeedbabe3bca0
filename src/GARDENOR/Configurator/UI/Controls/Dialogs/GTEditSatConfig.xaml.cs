/*
 * Dialog showing an existing satellite's configuration: the switch is set to its active or passive
 * kind and disabled, and only the matching slot gets an editor, which also sends its help page.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using GARDENOR.Shared.ViewModel.Controls;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    public partial class GTEditSatConfig
    {
        public GTEditSatConfig(GTSatServer sat)
        {
            InitializeComponent();
            Switch.IsOn = sat.IsActive;
            Switch.IsEnabled = false;
            if (sat.IsActive)
                ActiveSatControl.Content = new GTActiveSatControl(sat.SatConfig, true);
            else
                PassiveSatControl.Content = new GTPassiveSatControl(sat.SatConfig, true);
        }
    }
}
