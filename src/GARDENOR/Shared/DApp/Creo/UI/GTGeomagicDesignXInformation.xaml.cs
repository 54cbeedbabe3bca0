/*
 * Information control for Geomagic Design X, bound to its view model. Double-clicking a TextBlock
 * resolves a folder from the block's Tag and text, then opens the folder when it exists. Any
 * failure is only logged.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using GARDENOR.Shared.DApp.GeomagicDesignX.UI;
using Shared.Util;
using NLog;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    /// Interaction logic for GTGeomagicDesignXInformation.xaml
    /// </summary>
    public partial class GTGeomagicDesignXInformation : UserControl
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTGeomagicDesignXInformation(GTGeomagicDesignXViewModel vm)
        {
            this.InitializeComponent();

            this.DataContext = vm;
        }

        /// <summary>
        /// This Methode opens the path to a software-data-directory.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            // Single clicks are ignored, so only a double-click opens a folder.
            if (e.ClickCount != 2) return;
            TextBlock textBlock = sender as TextBlock;

            if (textBlock == null) return;

            try
            {
                string folder;

                // A null Tag throws here, and the catch logs it. For example, Tag "data" with text
                // "x" opens the folder x inside the geomagic_design_x data folder.
                switch (textBlock.Tag.ToString())
                {
                    case "project":
                        folder = GTAppUtil.GetProjectFolder(textBlock.Text, "geomagic_design_x");
                        break;

                    case "data":
                        folder = Path.Combine(GTAppUtil.GetDataFolder("geomagic_design_x"), textBlock.Text);
                        break;

                    default:
                        folder = textBlock.Text;
                        break;
                }

                // A folder that does not exist is ignored silently.
                if (!Directory.Exists(folder)) return;
                // The directory path is handed to the shell, which opens it.
                Process.Start(folder);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not open folder. Error: {0}", ex);
            }
        }
    }
}
