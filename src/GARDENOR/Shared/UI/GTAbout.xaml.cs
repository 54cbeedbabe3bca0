using System;
using System.IO;
using System.Windows;
using Shared.Util;

namespace GARDENOR.Shared.UI
{
    /// <summary>
    /// The about panel shown in the top flyout.
    /// </summary>
    public partial class GTAbout
    {
        public GTAbout()
        {
            InitializeComponent();
            AppName.Text = GTAppUtil.AppName;
            AppVersion.Text = typeof(App).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Shows the about page of the help in the language in use, when the help has one; called
        /// once the flyout is open, since a browser draws over the flyout while it moves.
        /// </summary>
        public void ShowBrowser()
        {
            var page = GTAppUtil.GetHelpFile("about.html");
            if (!File.Exists(page)) return;

            Browser.Visibility = Visibility.Visible;
            Browser.Navigate(new Uri(page));
        }
    }
}
