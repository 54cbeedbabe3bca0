/*
 * Provides the code-behind for the Creo View information view. It binds the view model, and on a
 * double-click of a TextBlock it opens a folder chosen by the block's Tag and Text.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using NLog;
using Shared.Util;
using GARDENOR.Shared.DApp.CreoView.UI;

namespace GARDENOR.Shared.DApp.Creo.UI {
    public partial class GTCreoViewInformation {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTCreoViewInformation(GTCreoViewViewModel vm) {
            InitializeComponent();
            DataContext = vm;
        }

        private void OpenFolder(object sender, MouseButtonEventArgs e) {
            // Single clicks and senders that are not TextBlocks are ignored.
            if (e.ClickCount != 2 || sender is not System.Windows.Controls.TextBlock item) return;

            try {
                // With Tag "project", Text is treated as a project name under creo_view. With Tag
                // "data", Text is joined to the data folder. With any other Tag, Text is used as
                // the path. A null Tag throws, and the catch logs it.
                var path = item.Tag.ToString() switch {
                    "project" => GTAppUtil.GetProjectFolder(item.Text, "creo_view"),
                    "data" => Path.Combine(GTAppUtil.GetDataFolder("creo_view"), item.Text),
                    _ => item.Text
                };

                // A path that does not exist opens nothing.
                if (!Directory.Exists(path)) return;
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception e3) {
                Logger.Error("Could not open folder. Error: {0}", e3);
            }
        }
    }
}
