using System.Windows;
using GARDENOR.Shared.DB;
using Microsoft.Win32;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Shared.UI.Pages.UpdateSourceFile
{
    /// <summary>
    /// The configurator's page to open another configuration (tree entry
    /// MainMenu_OpenOtherConfigPage): the open one is closed as the end does, the chosen database
    /// file is opened (ChangeDatabase) with its settings, and the pages reload on GTDatabaseLoaded.
    /// </summary>
    public partial class GTOpenOtherConfigPage
    {
        public GTOpenOtherConfigPage()
        {
            InitializeComponent();
            OpenButton.Content = GTLangUtil.GetTranslation("MainMenu_OpenOtherConfigPage");
            ShowPath();
            GTMessenger.Register<GTDatabaseLoaded>(this, (_, _) => GTDispatcherHelper.CheckBeginInvokeOnUI(ShowPath));
        }

        private void OpenOther(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { Filter = "Database (*.db)|*.db" };
            if (dlg.ShowDialog() != true) return;
            GTRunModeHelper.OpenOtherConfiguration(dlg.FileName);
        }

        private void ShowPath()
        {
            DatabasePath.Text = GTDataBase.GetInstance().DatabasePath;
        }
    }
}
