/*
 * Code-behind for the MathCad information view, bound to a GTMathCadModel; double-clicking a text
 * block opens the folder it names in the shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GARDENOR.Shared.DApp.MathCad.UI;
using NLog;
using Shared.Util;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    /// <summary>
    ///     Interaction logic for GTMathCadInformation.xaml
    /// </summary>
    public partial class GTMathCadInformation
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTMathCadInformation(GTMathCadModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        /// <summary>
        /// Only double clicks on a TextBlock count. With Tag "project" the text is resolved as a
        /// project folder, with "data" it is joined to the mathcad data folder, and otherwise the
        /// text itself is the path. A missing folder is ignored, and errors, including a null Tag,
        /// are logged.
        /// </summary>
        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2) return;
            if (!(sender is TextBlock textBlock)) return;
            try
            {
                string path = textBlock.Tag.ToString() switch
                {
                    "project" => GTAppUtil.GetProjectFolder(textBlock.Text, "mathcad"),
                    "data" => Path.Combine(GTAppUtil.GetDataFolder("mathcad"), textBlock.Text),
                    _ => textBlock.Text
                };

                if (!Directory.Exists(path))
                    return;

                Process.Start(path);
            }
            catch (Exception exception)
            {
                Logger.Error("Could not open folder. Error: {0}", exception);
            }
        }
    }
}
