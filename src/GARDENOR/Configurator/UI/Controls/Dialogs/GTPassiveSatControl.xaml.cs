/*
 * Passive satellite editor bound to the given configuration view model, which also moves the help
 * browser to the passive-satellite page when sendHelp is true.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using GARDENOR.Shared.ViewModel.Controls;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    public partial class GTPassiveSatControl
    {
        public GTPassiveSatControl(GTBaseServerConfigViewModel model, bool sendHelp = false)
        {
            InitializeComponent();
            DataContext = model;
            if (sendHelp) GTMessenger.Send(new GTHelpBrowseMessage("sat_pass.html"));
        }
    }
}
