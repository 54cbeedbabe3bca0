namespace GARDENOR.Shared.UI.Pages.Users
{
    /// <summary>
    /// The configurator's users page (tree entry MainMenu_Users): all users of the configuration.
    /// </summary>
    public partial class GTUsersPage
    {
        public GTUsersPage()
        {
            InitializeComponent();
        }
    }
}
