/*
 * Information view for a FreeStyle project. Double-clicking a tagged text block turns its text
 * into a folder path and opens that folder through the shell. The tag decides how the path is
 * built: a project folder, a subfolder of the data folder, or a setting resolved by the app.
 * Errors are logged, not shown.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Path = System.IO.Path;
using AutoProjectApp.DApp;
using NLog;
using Shared.Util;

namespace GARDENOR.Shared.DApp.FreeStyle.UI
{
    /// <summary>
    /// Interaction logic for GTFreeStyleInformation.xaml
    /// </summary>
    public partial class GTFreeStyleInformation : UserControl
    {
        private readonly GTFreeStyleInfoViewModel _model;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public GTFreeStyleInformation(GTFreeStyleInfoViewModel model)
        {
            InitializeComponent();
            
            _model = model;
            DataContext = model;
        }
        

        private void OpenFolder(object sender, MouseButtonEventArgs e)
		{
			// Only an exact double-click goes on; single and triple clicks are ignored.
			if (e.ClickCount != 2) return;
			
			if (sender is TextBlock textBlock)
			{
				try
				{
					string path;
					// If Tag is null, ToString throws, and the catch below logs it.
					switch (textBlock.Tag.ToString())
					{
						case "project":
							path = GTAppUtil.GetProjectFolder(textBlock.Text, "application");
							break;
						case "data":
							path = Path.Combine(GTAppUtil.GetDataFolder("application"), textBlock.Text);
							break;
						default:
							path = _model.Prj.App.ResolveSetting(textBlock.Text);
							break;
                    }

					// Folders that don't exist are skipped quietly, so only existing directories
					// reach Process.Start.
					if (!Directory.Exists(path)) return;
					System.Diagnostics.Process.Start(path);
				}
				catch (Exception ex)
				{
					Logger.Error("Could not open folder. Error: {0}", ex);
				}
			}
		}
	}
}
