using GARDENOR.Configurator.UI.Controls.Config;
using Shared.DB.Enums;

namespace GARDENOR.Shared.UI.Pages.License
{
    /// <summary>
    /// The configurator's licence page (tree entry MainMenu_License): the licence servers of the
    /// global environment (id 1), the Creo licence servers and the PSF keys.
    /// </summary>
    public partial class GTLicensePage
    {
        public GTLicensePage()
        {
            InitializeComponent();
            GardenorLicServers.Content = new GARDENORLicServerControl(1, GTAccessGroupType.Standard.ToString(), GTAccessGroupType.Standard);
        }
    }
}
