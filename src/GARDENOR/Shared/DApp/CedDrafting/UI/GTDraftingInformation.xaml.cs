/*
 * Code-behind for a user control that shows a drafting view model's data and, when a text block is
 * double-clicked, works out a folder path from the block's tag and text. If that folder exists, it
 * opens it through the shell. Any error is logged rather than raised.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NLog;
using Shared.Util;

namespace GARDENOR.Shared.DApp.CedDrafting.UI
{
    public partial class GTDraftingInformation : UserControl
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTDraftingInformation(GTDraftingViewModel model)
        {
            InitializeComponent();
            this.DataContext = model;
        }

        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            // Only double-clicks continue; single clicks fall through with no effect.
            if (!(e.ClickCount == 2)) return;
            var textBlock = sender as TextBlock;
            if (textBlock == null) return;

            try
            {
                string folder;
                // The tag "project" treats the text as a project name resolved for "ced_drafting".
                // "data" appends the text to that area's data folder, and any other tag uses the
                // text as a path.
                switch (textBlock.Tag.ToString())
                {
                    case "project":
                        folder = GTAppUtil.GetProjectFolder(textBlock.Text, "ced_drafting");
                        break;
                    case "data":
                        folder = Path.Combine(GTAppUtil.GetDataFolder("ced_drafting"), textBlock.Text);
                        break;
                    default:
                        folder = textBlock.Text;
                        break;
                }

                // A folder that does not exist is ignored silently, so nothing is launched and
                // nothing is logged.
                if (!Directory.Exists(folder)) return;
                Process.Start(folder);
            }
            catch (Exception exception)
            {
                Logger.Error("Could not open folder. Error: {0}", exception);
            }
        }
    }
}
