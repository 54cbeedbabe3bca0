/*
 * Code-behind for the Illustrate information view, with the given view model as its DataContext.
 * On a double-click, a TextBlock's Tag chooses how its text becomes a folder path. "project" uses
 * the project-folder lookup, "data" appends the text to the Illustrate data folder, and any other
 * tag takes the text as a path. The path is opened only if the directory exists.
 */
using System;
using GARDENOR.Shared.DApp.Illustrate.UI;
using NLog;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using Shared.Util;

namespace GARDENOR.Shared.DApp.Creo.UI {
    /// <summary>
    /// Interaction logic for GTIllustrateInformation.xaml
    /// </summary>
    public partial class GTIllustrateInformation {
        public GTIllustrateInformation(GTIllustrateViewModel vm)  {
            InitializeComponent();
            DataContext = vm;
        }
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private void OpenFolder(object sender, MouseButtonEventArgs e) {
            // ReSharper disable once SuggestVarOrType_BuiltInTypes
            if (e.ClickCount != 2) {
                return;
            }
            TextBlock t = sender as TextBlock;
            // ReSharper disable once UseNullPropagation
            if (t == null) {
                return;
            }
            try {
                // ReSharper disable once SuggestVarOrType_BuiltInTypes
                string dir;
                // A null Tag throws NullReferenceException here, which the catch below logs. For
                // example, Tag "data" with text "parts" gives the "parts" folder inside the
                // Illustrate data folder.
                switch (t.Tag.ToString()) {
                    case "project":
                        dir = GTAppUtil.GetProjectFolder(t.Text, "illustrate");
                        break;

                    case "data":
                        dir = Path.Combine(GTAppUtil.GetDataFolder("illustrate"), t.Text);
                        break;

                    default:
                        dir = t.Text;
                        break;
                }
                // A missing directory returns quietly, with nothing logged.
                if (!Directory.Exists(dir)) {
                    return;
                }
                // The directory path is passed to Process.Start, and any failure there is logged
                // rather than raised.
                Process.Start(dir);
            } catch (Exception ex) {
                Logger.Error("Could not open folder. Error: {0}", ex);
            }
        }
    }
}
