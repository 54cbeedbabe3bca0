/*
 * Code-behind for the information view, bound to a schematics model. Double-clicking a text block
 * opens a folder in the shell. The block's Tag decides how its Text becomes a path, and nothing
 * opens unless that folder exists.
 */
using GARDENOR.Shared.DApp.Schematics.UI;
using Shared.Util;
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using NLog;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    ///     Interaction logic for GTSchematicsInformation.xaml
    /// </summary>
    public partial class GTSchematicsInformation
    {
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public GTSchematicsInformation(GTSchematicsModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            // A click count of exactly 2 is required; single clicks return at once.
            if (e.ClickCount != 2)
                return;

            var block = sender as TextBlock;
            if (block == null)
                return;
            try
            {
                // Tag "project" treats Text as a project folder name, "data" joins Text to the
                // data folder, and any other tag uses Text as the path itself. A null Tag throws
                // here, and the catch logs it.
                var folder = block.Tag.ToString() == "project"
                    ? GTAppUtil.GetProjectFolder(block.Text, "schematics")
                    : block.Tag.ToString() == "data"
                        ? Path.Combine(GTAppUtil.GetDataFolder("schematics"), block.Text)
                        : block.Text;
                if (!Directory.Exists(folder))
                    return;
                // Process.Start with a directory path opens it through the shell.
                System.Diagnostics.Process.Start(folder);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not open folder. Error: {0}", ex);
            }
        }
    }
}
