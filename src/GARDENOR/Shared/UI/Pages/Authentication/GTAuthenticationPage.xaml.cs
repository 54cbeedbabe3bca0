using GARDENOR.Configurator.UI.Controls;
using GARDENOR.ViewModel;
using Shared.DB.Enums;

namespace GARDENOR.Shared.UI.Pages.Authentication
{
    /// <summary>
    /// The configurator's authentication page (tree entry MainMenu_AuthSettingsPage): the provider
    /// and its configuration of the global environment (id 1, as the client settings hold them),
    /// and the authorization groups, whose view model fetches the provider's groups and members
    /// of the chosen group into its member control.
    /// </summary>
    public partial class GTAuthenticationPage
    {
        public GTAuthenticationPage()
        {
            InitializeComponent();
            var provider = new GTStoolsClientViewModel();
            provider.FetchData(1, GTAccessGroupType.Standard);
            Provider.DataContext = provider;

            var groups = new GTAuthorizationGroupViewModel { LdpaContent = new GTAuthMemberControl(0, true) };
            groups.FetchData();
            DataContext = groups;
        }
    }
}
