using System;
using System.Windows.Controls;
using Shared.i18n;
using Shared.ViewModel.MenuItem;

namespace GARDENOR.Shared.UI.Pages
{
    /// <summary>
    /// The configurator's start page: the entries of the configuration's tree (the admin main view
    /// model's TreeViewItems); an entry with a page navigates to it.
    /// </summary>
    public partial class GardenorMainPage
    {
        public GardenorMainPage()
        {
            InitializeComponent();
            Welcome.Text = GTLangUtil.GetTranslation("Wizard_Welcome");
            Loaded += (s, e) => DataContext = App.Wnd?.DataContext;
        }

        private void Page_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count != 1 || e.AddedItems[0] is not Tuple<string, IGTMenuItem> { Item2: { } item }) return;

            if (item.PageToOpen is Uri uri) GTNavigation.Navigate(uri, item);
            else if (item.PageToOpen != null) GTNavigation.Frame?.Navigate(item.PageToOpen, item);
        }
    }
}
