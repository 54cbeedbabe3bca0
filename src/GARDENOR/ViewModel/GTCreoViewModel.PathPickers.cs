/*
 * Lets the user pick Creo-related folders and a start-key file through dialogs, and checks the
 * chosen settings. OnSettingChanged takes a string key from a command and dispatches it to the
 * matching Change method. Each picker opens a dialog seeded with the current value or a fallback
 * folder, and writes the result back to its property only when the user confirms. Validate resets
 * IsValid to true and clears it for any non-empty setting that fails its check. ValidatePlotConfig
 * adds the plot folder checks to that same flag.
 */
using System;
using System.Collections.Generic;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using Shared.Util;
using Microsoft.Win32;
using Shared.Extensions;
using Api.Enums.ELROTRA;
using Shared.Enums.ELROTRA;

namespace GARDENOR.ViewModel
{
    public sealed partial class GTCreoViewModel : GTAbstractProjectViewModel<GTCreoToolTipViewModel>, IGTCreoSystemEnvs
    {
        #region command delegate

        private void ChangePlotDir()
        {
            // If no plot config folder is set yet, the dialog starts in the application's config
            // folder. A null result means the user cancelled, and the old value is kept.
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(this.PlotConfigDir ?? GTAppUtil.GetConfigFolder(null), false);
            if (folder == null) return;

            this.PlotConfigDir = folder;
        }

        private void ChangePlotFileDir()
        {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(this.PlotFileDir ?? GTAppUtil.GetConfigFolder(null), false);
            if (folder == null) return;

            this.PlotFileDir = folder;
        }

        private void ChangeProeUserDir()
        {
            // Unlike the other pickers, this one always starts in the user profile and ignores the
            // current ProeUserDir value.
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;

            this.ProeUserDir = folder;
        }

        private void ChangeStartkey()
        {
            // The dialog starts in the Creo install folder when one is set, otherwise in the user
            // profile.
            var path = OpenFileDialog(this.ProeDir ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));

            if (path == null) return;
            try
            {
                // Only the file name is stored, so a chosen C:\keys\std.psf becomes std.psf. If
                // extracting the name throws, the full path is kept instead.
                this.ProeStdKey = System.IO.Path.GetFileName(path);
            }
            catch
            {
                this.ProeStdKey = path;
            }
        }

        private void ChangeTrailDir()
        {
            // With no trail folder set, the dialog starts in the application's temp folder.
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(this.TrailDir ?? GTAppUtil.GetTempFolder(), false);
            if (folder == null) return;

            this.TrailDir = folder;
        }

        private void ChangeUserConfDir()
        {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(this.UserConfigDir ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;

            this.UserConfigDir = folder;
        }

        private void ChangeWfCache()
        {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(this.PtcWfCache ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;

            this.PtcWfCache = folder;
        }

        private void ChangeWfRoot()
        {
            var folder = GTGenericProjectAdminViewModel.OpenFolderDialog(this.PtcWfRoot ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), false);
            if (folder == null) return;

            this.PtcWfRoot = folder;
        }

        #endregion command delegate

        private static string OpenFileDialog(string rootDir)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = rootDir;
            ofd.Multiselect = false;
            ofd.Filter = "Creo Starkeys (*.psf) | *.psf";

            // ShowDialog returns a nullable bool. Both false and null count as no selection and
            // yield null, which every caller treats as a cancel.
            if (!ofd.ShowDialog().GetValueOrDefault())
            {
                return null;
            }

            return ofd.FileName;
        }

        /// <summary>
        /// A beallitasok validalasa. Siker eseten a <see cref="GTAbstractProjectViewModel{T}.IsValid"/> valtozo igaz lesz
        /// </summary>
        /// <returns>Sikeressegi allapot</returns>
        private Boolean Validate()
        {
            // Each check below can only set IsValid to false, so one failing setting makes the
            // whole result false. Empty values count as valid.
            IsValid = true;

            // The start key is checked only by its extension, case-sensitively. Whether the file
            // exists is not checked.
            if (!ProeStdKey.IsEmpty() && !ProeStdKey.EndsWith(".psf")) IsValid = false;
            if (!ProeUserDir.IsEmpty() && !ProeUserDir.IsValidPath()) IsValid = false;
            if (!Data.IsEmpty() && !Data.IsValidPath()) IsValid = false;
            if (!TrailDir.IsEmpty() && !TrailDir.IsValidPath()) IsValid = false;
            if (!PtcWfRoot.IsEmpty() && !PtcWfRoot.IsValidPath()) IsValid = false;
            if (!UserConfigDir.IsEmpty() && !UserConfigDir.IsValidPath()) IsValid = false;
            // This must run after IsValid is reset above, because it can only clear the flag and
            // never set it.
            ValidatePlotConfig();

            return IsValid;
        }

        private void ValidatePlotConfig()
        {
            if (!PlotConfigDir.IsEmpty() && !PlotConfigDir.IsValidPath()) IsValid = false;
            if (!PlotFileDir.IsEmpty() && !PlotFileDir.IsValidPath()) IsValid = false;
        }

        private void OnSettingChanged(object x)
        {
            // Any parameter that is not a string is ignored.
            var key = x as string;
            if (key == null) return;

            // The keys mix literal names and nameof values. The literals must match the parameter
            // the command sender passes. The tests are independent ifs, but a given key matches at
            // most one of them.
            if (key == "FixedPath") ChangeFixedCreoPath();
            if (key == "Startkey") ChangeStartkey();
            if (key == nameof(ProeUserDir)) ChangeProeUserDir();
            if (key == "DataDir") ChangeDataFolder();
            if (key == "WfRoot") ChangeWfRoot();
            if (key == "WfCache") ChangeWfCache();
            if (key == nameof(CreoAgentHome)) ChangeCreoAgentHome();
            if (key == nameof(TrailDir)) ChangeTrailDir();
            if (key == "PlotDir") ChangePlotDir();
            if (key == nameof(PlotFileDir)) ChangePlotFileDir();
            if (key == nameof(UserConfigDir)) ChangeUserConfDir();
            if (key == nameof(AltPath)) ChangeAltPath();
        }
    }
}
