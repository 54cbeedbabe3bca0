using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using NLog;
using Shared.Util;

namespace GARDENOR.Shared.DApp.AutoCad.UI
{
    /// <summary>
    /// The information flyout of an AutoCAD project: its name and folders. GTAutoCadUiCreator
    /// builds it with the project's model.
    /// </summary>
    public partial class GTAutoCadInformation : UserControl
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTAutoCadInformation(GTAutoCadModel model)
        {
            InitializeComponent();
            DataContext = model;
        }

        /// <summary>
        /// A double click opens the folder shown: "project" and "data" resolve the text in the
        /// AutoCAD folders, any other tag takes the text as the path.
        /// </summary>
        private void OpenFolder(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2 || sender is not TextBlock textBlock) return;

            try
            {
                var path = textBlock.Tag?.ToString() switch
                {
                    "project" => GTAppUtil.GetProjectFolder(textBlock.Text, "auto_cad"),
                    "data" => Path.Combine(GTAppUtil.GetDataFolder("auto_cad"), textBlock.Text),
                    _ => textBlock.Text
                };

                if (!Directory.Exists(path)) return;
                Process.Start(path);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not open folder. Error: {0}", ex);
            }
        }
    }
}
