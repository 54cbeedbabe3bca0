/*
 * Code-behind for the KeyVR information view, bound to a KeyVR model. Double-clicking a TextBlock
 * opens a folder. The TextBlock's Tag decides how its text becomes a path: "project" resolves a
 * project folder, "data" joins the text onto the data folder, and any other tag uses the text
 * itself.
 */
using NLog;
using Shared.Util;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;

namespace GARDENOR.Shared.DApp.Creo.UI {

    public partial class GTKeyVrInformation {

        #region Private Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion Private Fields

        #region Public Constructors

        public GTKeyVrInformation(KeyVR.UI.GTKeyVrModel vm) {
            InitializeComponent();

            DataContext = vm;
        }

        #endregion Public Constructors

        #region EventHandler

        private void OpenFolder(object sender, MouseButtonEventArgs e) {
            // Reacts only to exactly two clicks; a triple click reports ClickCount 3 and is
            // ignored.
            if (e.ClickCount != 2) {
                return;
            }

            if (sender is not TextBlock tb) {
                return;
            }

            try {
                // A null Tag throws here; the catch logs it instead of crashing the UI.
                string selectedPath = tb.Tag.ToString() switch {
                    "project" => GTAppUtil.GetProjectFolder(tb.Text,"key_vr"),
                    "data" => Path.Combine(GTAppUtil.GetDataFolder("key_vr"), tb.Text),
                    _ => tb.Text
                };


                // Nothing is launched for paths that are not existing directories.
                if (!Directory.Exists(selectedPath)) {
                    return;
                }

                Process.Start(selectedPath);
            } catch (System.Exception ex) {
                Logger.Error("Could not open folder. Error: {0}", ex);
            }
        }

        #endregion EventHandler
    }
}
