/*
 * Refreshes this info view model's display state from a Creo project held by reference in Prj, and
 * returns early from each method once TryGetTarget yields no project. ResolveTkNames probes
 * toolkit .dat files in several folders and passes each one through ExtractNames, which turns the
 * file's NAME line into an add-on entry in one of four name collections. ReValidate rebuilds the
 * selectable config option lists and the per-type config view models inside a delegate given to
 * the UI dispatcher helper. ReValidateProject clears licenses and can rerun project validation,
 * while LoadFromProject copies project and app fields into properties. The Add helpers append the
 * config entries of chosen config types to a list supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Api.Enums.ELROTRA;
using CreoApp.DApp.Creo;
using GARDENOR.Core;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.App;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Threading;
using Shared.Util;

namespace GARDENOR.Shared.DApp.Creo.UI {
    public partial class GTCreoInfoViewModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// Appends to TkNames, TkTextNames, TkAltPathNames and TkAppDataNames without clearing them
        /// first, so repeated calls rely on the duplicate check in ExtractNames.
        /// </summary>
        public void ResolveTkNames() {

            this.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) {
                return;
            }

            // TkInfoModel is assigned in LoadFromProject, so this loop depends on that method
            // having run first.
            foreach (GTToolkitEntryViewModel entry in this.TkInfoModel.ToolkitEntries) {
                ExtractNames(prj, entry, TkNames);
            }

            // Each .dat name is probed in the text directory, and a missing file is skipped, so
            // ExtractNames only builds its fallback entry for a file that exists but cannot be
            // resolved or parsed.
            string prodevPath = System.IO.Path.Combine(prj.App.AppDefinition.GetTextDir(), "prodev.dat");
            if (File.Exists(prodevPath)) {
                ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, prodevPath, true), TkTextNames);
            }

            string protkPath = System.IO.Path.Combine(prj.App.AppDefinition.GetTextDir(), "protk.dat");
            if (File.Exists(protkPath)) {
                ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, protkPath, true), TkTextNames);
            }
            
            string creotkPath = System.IO.Path.Combine(prj.App.AppDefinition.GetTextDir(), "creotk.dat");
            if (File.Exists(creotkPath)) {
                ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, creotkPath, true), TkTextNames);
            }

            if (!prj.App.AppDefinition.IsLowerThan("9.0.1.0") && prj.SysEnv.UseAltPath == GTYesNo.Yes &&
                !prj.SysEnv.AltPath.IsEmpty()) {
                string altPathProdevPath = System.IO.Path.Combine(prj.SysEnv.AltPath, "prodev.dat");
                if (File.Exists(altPathProdevPath)) {
                    ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, altPathProdevPath, true), TkAltPathNames);
                }

                string altPathProtkPath = System.IO.Path.Combine(prj.SysEnv.AltPath, "protk.dat");
                if (File.Exists(altPathProtkPath)) {
                    ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, altPathProtkPath, true), TkAltPathNames);
                }
                
                string altPathCreotkDatPath = System.IO.Path.Combine(prj.SysEnv.AltPath, "creotk.dat");
                if (File.Exists(altPathCreotkDatPath)) {
                    ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, altPathCreotkDatPath, true), TkAltPathNames);
                }
            }

            // When the plugin folder is missing, the method returns here, after the text-dir and
            // alt-path collections have already been filled.
            string programDataWildfirePluginPath = prj.App.AppDefinition.GetProgramDataPluginFolder();

            if (!GTFileUtil.DirectoryExists(programDataWildfirePluginPath)) {
                return;
            }

            // Only the immediate subdirectories are listed, and this array is reused by all three
            // loops. TkAppDataNames therefore gets every protk.dat first, then every prodev.dat,
            // then every creotk.dat, grouped by file name rather than by directory.
            string[] directories = Directory.GetDirectories(programDataWildfirePluginPath);
            foreach (string dir in directories.Select(dir => System.IO.Path.Combine(dir, "protk.dat"))
                .Where(File.Exists)) {
                ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, dir, true), TkAppDataNames);
            }

            foreach (string dir in directories.Select(dir => System.IO.Path.Combine(dir, "prodev.dat"))
                .Where(File.Exists)) {
                ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, dir, true), TkAppDataNames);
            }

            foreach (string dir in directories.Select(dir => System.IO.Path.Combine(dir, "creotk.dat"))
                .Where(File.Exists)) {
                ExtractNames(prj, new GTToolkitEntryViewModel(string.Empty, dir, true), TkAppDataNames);
            }
        }

        public void ReValidate(bool onlySelectables = false) {
            GTDispatcherHelper.CheckBeginInvokeOnUI(delegate {
                // The filtered list is cleared before the project check, so if the project is gone
                // it stays empty while SelectableConfigProViewModelAll keeps its earlier contents.
                SelectableConfigProViewModelAllFiltered.Clear();
                if (!this.Prj.TryGetTarget(out GTCreoProject prj)) {
                    return;
                }
                // Copying into a new ObservableCollection means the visible choose keys added
                // below go into this copy, not into the sequence the app returned.
                SelectableConfigProViewModelAll = new ObservableCollection<JalleMexOptionsInfo>(prj.App.GetViewModel(GTConfigProType.SelectableAll));

                foreach (JalleMexOptionsInfo visibleKey in prj.Model.SelectableChooseKeys.Where(x => x.IsVisible))
                {
                    SelectableConfigProViewModelAll.Add(visibleKey);
                }

                // An item is kept if any of its ';'-separated file names splits on '.' into
                // exactly two parts, or if any of them contains an enabled tag, compared
                // case-insensitively. For example "config.pro" has two parts and is kept.
                // "std.tag.pro" has three parts and is kept only when an enabled tag such as "tag"
                // occurs in it. Null items are skipped.
                foreach (JalleMexOptionsInfo item in SelectableConfigProViewModelAll
                             .Where(x => x != null &&
                                         (Array.Exists(x.FileName.Split(';'), y => y.Split('.').Length == 2) ||
                                          prj.TagList.Where(t => t.Enabled).Any(s =>
                                              Array.Exists(x.FileName.Split(';'),
                                                  y => y.ToLower().Contains(s.Tag.ToLower())))))) {
                    SelectableConfigProViewModelAllFiltered.Add(item);
                }

                // With onlySelectables set, only the two selectable lists are refreshed and the
                // per-type view models keep their earlier values.
                if (onlySelectables) return;

                // Reassigns the same per-type view models that LoadFromProject sets, so the bound
                // views pick up reloaded option lists.
                GlobalCsupViewModel = prj.App.GetViewModel(GTConfigProType.GlobalSup);
                SearchModeCsupViewModel = prj.App.GetViewModel(GTConfigProType.SearchmodeSup);
                UnitSearchModeCsupViewModel = prj.App.GetUnitViewModel(GTConfigProType.UnitSupSearchmode);

                UnitCsupViewModel = prj.App.GetUnitViewModel(GTConfigProType.UnitSup);
                PrjSearchModeCsupViewModel = prj.App.GetViewModel(GTConfigProType.ProjectSearchmodeSup);
                ProjectCsupViewModel = prj.App.GetViewModel(GTConfigProType.ProjectSup);

                GlobalCproViewModel = prj.App.GetViewModel(GTConfigProType.Global);
                SearchModeCproViewModel = prj.App.GetViewModel(GTConfigProType.Searchmode);

                PrjSearchModeCproViewModel = prj.App.GetViewModel(GTConfigProType.ProjectSearchmode);
                ProjectCproViewModel = prj.App.GetViewModel(GTConfigProType.Project);
                PrivateCproViewModel = prj.App.GetViewModel(GTConfigProType.User);

                UnitCproViewModel = prj.App.GetUnitViewModel(GTConfigProType.Unit);
                UnitSearchmodeCproViewModel = prj.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
                UserFolderCproViewModel = prj.App.GetViewModel(GTConfigProType.UserFolder);
                UserSearchmodeCproViewModel = prj.App.GetViewModel(GTConfigProType.UserSearchmode);
            });
        }

        /// <summary>
        /// The license clearing is dispatched to the UI in every case, but with fullValidation
        /// false nothing else happens.
        /// </summary>
        public void ReValidateProject(bool fullValidation) {
            this.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) {
                return;
            }

            GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
                this.LicenseViewModel?.ClearLics();
            });

            if (fullValidation) {
                // Runs validation first, then the starter validations, then resets the license
                // context. HasErrors and HasWarnings are read from the app, while the message
                // texts come from the project's ErrorObject.
                prj.DoValidate(prj.App);
                prj.DoStarterValidations(prj.App, prj.Prj);
                prj.ProjectInfoUi?.SetNewLicenseContext();
                HasErrors = prj.App.HasErrors();
                HasWarnings = prj.App.HasWarnings();
                // ErrorMsg and WarningMsg both take ErrorObject.Error, each only when the matching
                // project flag is set; otherwise each becomes an empty string.
                ErrorMsg = prj.ErrorObject != null && prj.HasErrors ? prj.ErrorObject.Error : "";
                WarningMsg = prj.ErrorObject != null && prj.HasWarnings ? prj.ErrorObject.Error : "";
            } 
        }

        /// <summary>
        /// Adds the CproEntry options of every Global item and then every Searchmode item. The list
        /// is never cleared, so calling a helper twice with the same list duplicates its entries.
        /// </summary>
        void AddGlobal(List<GTPtcConfigOption> list) {
            this.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) {
                return;
            }

            foreach (JalleMexOptionsInfo creoItem in prj.App.GetViewModel(GTConfigProType.Global))
            {
                list.AddRange(creoItem.CproEntry);
            }
            foreach (JalleMexOptionsInfo creoItem in prj.App.GetViewModel(GTConfigProType.Searchmode))
            {
                list.AddRange(creoItem.CproEntry);
            }
            
        }

        /// <summary>
        /// Appends Project entries before ProjectSearchmode entries, so the caller sees them in
        /// that order.
        /// </summary>
        void AddProject(List<GTPtcConfigOption> list)
        {
            this.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) {
                return;
            }

            foreach (JalleMexOptionsInfo creoItem in prj.App.GetViewModel(GTConfigProType.Project))
            {
                list.AddRange(creoItem.CproEntry);
            }
            foreach (JalleMexOptionsInfo creoItem in prj.App.GetViewModel(GTConfigProType.ProjectSearchmode))
            {
                list.AddRange(creoItem.CproEntry);
            }
        }

        /// <summary>
        /// Appends supplement entries in a fixed order: project searchmode, project, unit, unit
        /// searchmode, searchmode, then global.
        /// </summary>
        void AddSups(List<GTPtcConfigOption> list) {
            this.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) {
                return;
            }

            foreach (JalleMexOptionsInfo csupItem in prj.App.GetViewModel(GTConfigProType.ProjectSearchmodeSup))
            {
                list.AddRange(csupItem.CproEntry);
            }
            foreach (JalleMexOptionsInfo csupItem in prj.App.GetViewModel(GTConfigProType.ProjectSup))
            {
                list.AddRange(csupItem.CproEntry);
            }
            // Unit view models are grouped, and SelectMany flattens each group's Value so every
            // unit's items contribute their entries.
            foreach (JalleMexOptionsInfo csupItem in prj.App.GetUnitViewModel(GTConfigProType.UnitSup).SelectMany(models => models.Value))
            {
                list.AddRange(csupItem.CproEntry);
            }
            foreach (JalleMexOptionsInfo csupItem in prj.App.GetUnitViewModel(GTConfigProType.UnitSupSearchmode).SelectMany(models => models.Value))
            {
                list.AddRange(csupItem.CproEntry);
            }
            foreach (JalleMexOptionsInfo csupItem in prj.App.GetViewModel(GTConfigProType.SearchmodeSup))
            {
                list.AddRange(csupItem.CproEntry);
            }
            foreach (JalleMexOptionsInfo csupItem in prj.App.GetViewModel(GTConfigProType.GlobalSup))
            {
                list.AddRange(csupItem.CproEntry);
            }
        }

        /// <summary>
        /// Appends the entries of the Unit groups, then those of the UnitSearchmode groups,
        /// flattened the same way as in AddSups.
        /// </summary>
        void AddUnit(List<GTPtcConfigOption> list) {
            this.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) {
                return;
            }

            foreach (JalleMexOptionsInfo creoItem in prj.App.GetUnitViewModel(GTConfigProType.Unit).SelectMany(models => models.Value))
            {
                list.AddRange(creoItem.CproEntry);
            }
            foreach (JalleMexOptionsInfo creoItem in prj.App.GetUnitViewModel(GTConfigProType.UnitSearchmode).SelectMany(models => models.Value))
            {
                list.AddRange(creoItem.CproEntry);
            }
        }

        /// <summary>
        /// Appends UserFolder entries, then UserSearchmode entries. The User type that
        /// LoadFromProject shows as PrivateCproViewModel is not part of this helper.
        /// </summary>
        void AddUser(List<GTPtcConfigOption> list) {
            this.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) {
                return;
            }
            
            foreach (JalleMexOptionsInfo creoItem in prj.App.GetViewModel(GTConfigProType.UserFolder))
            {
                list.AddRange(creoItem.CproEntry);
            }
            foreach (JalleMexOptionsInfo creoItem in prj.App.GetViewModel(GTConfigProType.UserSearchmode))
            {
                list.AddRange(creoItem.CproEntry);
            }
        }

        /// <summary>
        /// HasShowErrorFlag is true when either flag is set. It is not updated by ReValidateProject
        /// or LoadFromProject, so it has to be recomputed here after they change the flags.
        /// </summary>
        void CalcShowErrorFlag() {
            HasShowErrorFlag = HasErrors || HasWarnings;
        }

        /// <summary>
        /// Resolves path.ProtkDat through the app settings, reads the file and takes the first line
        /// whose trimmed text starts with NAME, case-insensitive. It then drops those four
        /// characters and trims, so "  NAME  mytool " gives "mytool". An entry is skipped when one
        /// with the same ConfigProPath and name already exists, both compared case-insensitively.
        /// </summary>
        private static void ExtractNames(GTCreoProject prj, GTToolkitEntryViewModel path,
            ICollection<GTAddOnViewModel> collection) {
            string tokenFile = string.Empty;
            try {
                tokenFile = prj.App.ResolveSetting(path.ProtkDat);
                string[] lines = File.ReadAllLines(tokenFile);
                string nameLine = lines.First(x => x.Trim().StartsWith("NAME", StringComparison.OrdinalIgnoreCase));
                string toolkitName = nameLine.Trim().Substring(4).Trim();
                if (collection.Any(x => string.Equals(x.File, path.ConfigProPath, StringComparison.OrdinalIgnoreCase) &&
                                        string.Equals(x.Name, toolkitName, StringComparison.OrdinalIgnoreCase))) return;
                collection.Add(new GTAddOnViewModel(path.ConfigProPath, toolkitName, toolkitName, path.IsActive));
            }
            catch {
                string name = "DAT file not found:  " + (tokenFile ?? path.ProtkDat);
                if (collection.Any(x => string.Equals(x.File, path.ConfigProPath, StringComparison.OrdinalIgnoreCase) &&
                                        string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))) return;
                collection.Add(new GTAddOnViewModel(path.ConfigProPath, name, name, path.IsActive));
            }
        }

        /// <summary>
        /// Compares the raw integer with the current Lang, so it also works for values that no
        /// GTCreoLangId member names.
        /// </summary>
        private bool MatchesLang(int val) => val == (int)Lang;

        private void LoadFromProject() {
            this.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) {
                return;
            }

            LicServers = prj.App.LicServers;
            Features = prj.App.Features;
            Name = prj.Prj.TxtProjectName;
            Dir = prj.App.AppDefinition.GetInstallDir();
            // An empty project key keeps the previous Startkey, while CompleteStartkey is cleared
            // to an empty string.
            Startkey = prj.Prj.TxtProeKey.IsEmpty() ? Startkey : prj.Prj.TxtProeKey;
            CompleteStartkey = prj.Prj.TxtProeKey.IsEmpty() ? string.Empty : prj.App.AppDefinition.GetPsfFile(prj.Prj.TxtProeKey);
            DataDir = prj.Prj.TxtElrotraData;
            ProjectDir = prj.Prj.TxtApplprojectdir;
            WorkingDir = prj.App.WorkingDir;
            Information = prj.Prj.TxtComment;

            string releaseVersion = prj.App.GetRelease() == prj.App.GetVersion()
                ? prj.App.GetRelease()
                : prj.App.GetRelease() + " " + prj.App.GetVersion();
            // A null UseExternStart becomes 0 through GetValueOrDefault, so only an explicit 1
            // adds "(Extern)".
            string externSuffix = prj.Prj.UseExternStart.GetValueOrDefault() == 1 ? "(Extern)" : "";
            Release = $"Creo {prj.Prj.GetCreoType()} {releaseVersion} (64Bit) {externSuffix}";
            Shipcode = prj.App.GetVersion();
            ShowAltPath = prj.SysEnv.UseAltPath == GTYesNo.Yes && prj.App.AppDefinition.IsHigherThan("9.0.2.0");
            AltPath = prj.SysEnv.AltPath;

            // A null or non-numeric TxtLangId makes int.Parse throw and falls back to None. A
            // numeric value is cast without checking that it is a defined enum member.
            try {
                Lang = (GTCreoLangId)int.Parse(prj.Prj.TxtLangId);
            }
            catch {
                Lang = GTCreoLangId.None;
            }

            ErrorMsg = prj.ErrorObject != null && prj.HasErrors ? prj.ErrorObject.Error : "";
            WarningMsg = prj.ErrorObject != null && prj.HasWarnings ? prj.ErrorObject.Error : "";
            LangIsSelectable = prj.SysEnv.StandardSystemEnvs.DisplayLangSel;
            CreoIsSelectable = prj.SysEnv.DisplayCreoSel;

            GlobalCsupViewModel = prj.App.GetViewModel(GTConfigProType.GlobalSup);
            SearchModeCsupViewModel = prj.App.GetViewModel(GTConfigProType.SearchmodeSup);
            UnitCsupViewModel = prj.App.GetUnitViewModel(GTConfigProType.UnitSup);
            UnitSearchModeCsupViewModel = prj.App.GetUnitViewModel(GTConfigProType.UnitSupSearchmode);
            PrjSearchModeCsupViewModel = prj.App.GetViewModel(GTConfigProType.ProjectSearchmodeSup);
            ProjectCsupViewModel = prj.App.GetViewModel(GTConfigProType.ProjectSup);

            GlobalCproViewModel = prj.App.GetViewModel(GTConfigProType.Global);
            SearchModeCproViewModel = prj.App.GetViewModel(GTConfigProType.Searchmode);
            PrjSearchModeCproViewModel = prj.App.GetViewModel(GTConfigProType.ProjectSearchmode);
            ProjectCproViewModel = prj.App.GetViewModel(GTConfigProType.Project);
            PrivateCproViewModel = prj.App.GetViewModel(GTConfigProType.User);

            UnitCproViewModel = prj.App.GetUnitViewModel(GTConfigProType.Unit);
            UnitSearchmodeCproViewModel = prj.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
            UserFolderCproViewModel = prj.App.GetViewModel(GTConfigProType.UserFolder);
            UserSearchmodeCproViewModel = prj.App.GetViewModel(GTConfigProType.UserSearchmode);
            SelectableConfigProViewModelAll = prj.App.GetViewModel(GTConfigProType.SelectableAll);
            SelectableConfigProsPaged = prj.Model.SelectableConfigProsPaged;
            TkInfoModel = prj.App.TkInfoModel;

            // ShipcodeRange is computed only when Creo is selectable; otherwise it keeps whatever
            // value it had before.
            if (CreoIsSelectable == GTYesNo.Yes) {
                ShipcodeRange = GTAppDefinitionRegistry.GetRegistry().GetVersionRange(
                    GTEnumHelperUtil.GetDefinitionAttribute(prj.Prj.GetCreoRelease()),
                    GTEnumHelperUtil.GetStringAttribute(prj.Prj.GetCreoType()),
                    prj.Prj.LowestShipCode, prj.Prj.HighestShipCode);
            }

            // Reads the flags from the project itself, whereas ReValidateProject reads them from
            // the app.
            HasErrors = prj.HasErrors;
            HasWarnings = prj.HasWarnings;
            LicCalc = prj.SysEnv.ShowLics == GTYesNo.Yes;

            // The list is rebuilt only when it holds an inactive key, and then it keeps only
            // active keys, ordered by SortPos and then DisplayName. A list that is already all
            // active or empty stays untouched even if PsfKeyList has changed.
            if (StartKeyList.Any(x => !x.Active)) {
                StartKeyList = new ObservableCollection<GTPsfKeyUsageDto>(prj.PsfKeyList
                    .Where(o => o.Active)
                    .OrderBy(o => o.SortPos)
                    .ThenBy(o => o.DisplayName));
            }
        }

        /// <summary>
        /// Runs on the calling thread, unlike the dispatched clearing in ReValidateProject, and
        /// does nothing when LicenseViewModel is null.
        /// </summary>
        private void ClearLicenses() {
            LicenseViewModel?.ClearLics();
        }
    }
}
