/*
 * Shows KeyShot details bound to a GTKeyShotModel. Double-clicking a TextBlock opens a folder
 * chosen by the block's Tag. "project" resolves the text through GTAppUtil.GetProjectFolder,
 * "data" appends the text to the KeyShot data folder, and any other tag uses the text as a path.
 * Missing folders are silently ignored, and failures are logged, not thrown.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using GARDENOR.Shared.DApp.KeyShot.UI;
using NLog;
using Shared.Util;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// GTKeyShotInformation.xaml 的互動邏輯
    /// </summary>
    public partial class GTKeyShotInformation : UserControl
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTKeyShotInformation(GTKeyShotModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            // Single clicks fall through, so only a double-click opens a folder.
            if (e.ClickCount != 2) return;

            if (!(sender is TextBlock tb)) return;

            try
            {
                string folder;
                // A TextBlock with no Tag throws here; the exception is caught and logged below.
                switch (tb.Tag.ToString())
                {
                    case "project":
                        folder = GTAppUtil.GetProjectFolder(tb.Text, "keyshot");
                        break;
                    case "data":
                        folder = System.IO.Path.Combine(GTAppUtil.GetDataFolder("keyshot"), tb.Text);
                        break;
                    default:
                        folder = tb.Text;
                        break;
                }

                // Nothing is started when the resolved path is not an existing directory.
                if (!System.IO.Directory.Exists(folder)) return;
                System.Diagnostics.Process.Start(folder);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not open folder. Error: {0}", ex);
            }
        }
    }
}
