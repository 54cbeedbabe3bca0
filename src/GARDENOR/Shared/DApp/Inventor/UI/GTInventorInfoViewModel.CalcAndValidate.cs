/*
 * Mirrors an Inventor project, held through a weak reference in Prj, into bindable view-model
 * state. Calc copies paths, config view models, license servers, mode flags and error text from
 * the project. ReValidate rebuilds and filters the selectable option list and can refresh the
 * config view models. ReValidateProject re-runs the project validations, and ResolveAddIns turns
 * add-in file paths into GTAddOnViewModel entries. ChangeSetting goes the other way, writing the
 * language and read-only choice back to the project. Each of these returns early once the project
 * object is gone.
 */
using Shared.Enums;
using Shared.Enums.ELROTRA;
using App_Inventor.DApp.Inventor.Enums;
using Shared.Extensions;
using Shared.Threading;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace GARDENOR.Shared.DApp.Inventor.UI
{
    public partial class GTInventorInfoViewModel : GTGenericInfoViewModel
    {
        #region properties VIEW <=> ViewModel

        /// <summary>
        /// Keyed set of config view models, filled from GetUnitViewModel by Calc and by a full
        /// ReValidate.
        /// </summary>
        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitXmlViewModel { get; private set; }

        /// <summary>
        /// Filled by ResolveAddIns through ExtractNames. That method only appends, so entries from
        /// earlier calls stay in place.
        /// </summary>
        public ObservableCollection<GTAddOnViewModel> UserAddInsDependent { get; private set; }

        public ObservableCollection<GTAddOnViewModel> UserAddInsIndependent { get; private set; }

        /// <summary>
        /// Stored in the base YesNoChoice, so this property and YesNoChoice always read the same
        /// value.
        /// </summary>
        public GTYesNo UseReadOnlyMode
        {
            get => YesNoChoice;
            set => YesNoChoice = value;
        }

        public GTGenericConfigViewModel UserFolderUiXmlViewModel { get; private set; }

        public GTGenericConfigViewModel UserFolderXmlViewModel { get; private set; }

        public GTGenericConfigViewModel UserPdmUiXmlViewModel { get; private set; }

        public GTGenericConfigViewModel UserPdmXmlViewModel { get; private set; }

        /// <summary>
        /// Backed by the base TargetVersion. Calc loads it from the project's Version.
        /// </summary>
        public GTInventorVersion Version
        {
            get => TargetVersion;
            set => TargetVersion = value;
        }

        /// <summary>
        /// Falls back to the error text whenever no warning is set, so a bound warning field also
        /// shows errors. Setting an empty string therefore exposes _errorMsg.
        /// </summary>
        public string WarningMsg
        {
            get => _warningMsg.IsEmpty() ? _errorMsg : _warningMsg;
            set => SetProperty(ref _warningMsg, value);
        }
        #endregion

        #region methods

        /// <summary>
        /// Writes only Lang and UseReadOnlyMode back into the project settings. Any other property
        /// name is ignored.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
            if (Prj == null)
                return;

            // Prj is a weak reference; once the project has been collected, prjObj is null and
            // nothing is written.
            Prj.TryGetTarget(out var prjObj);
            if (prjObj == null)
                return;

            if (propertyName == nameof(Lang))
                prjObj.Prj.Lang = Lang;
            else if (propertyName == nameof(UseReadOnlyMode))
                prjObj.Prj.UseReadOnlyMode = UseReadOnlyMode;
        }

        /// <summary>
        /// Runs the refresh through the UI dispatcher helper, so the bound properties are set on
        /// the UI thread.
        /// </summary>
        public void Calc()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Prj.TryGetTarget(out var prjObj);
                if (prjObj == null)
                    return;

                Name = prjObj.Prj.ProjectName;
                ProjectDir = prjObj.Prj.ProjectDir;
                DataDir = prjObj.Prj.DataDir;
                InstallDir = prjObj.SysEnv.InstallDir;
                // The install folder is chosen in order: the system environment value first, then
                // the project's own folder when the version is AutomaticVersion and that folder is
                // set, and finally the app's InventorFolder when the result is still empty.
                if (prjObj.Prj.Version == GTInventorVersion.AutomaticVersion && !prjObj.Prj.InstallDir.IsEmpty())
                    InstallDir = prjObj.Prj.InstallDir;

                if (InstallDir.IsEmpty())
                    InstallDir = prjObj.App.AppDefinition.InventorFolder;

                // These are the same GetViewModel and GetUiViewModel lookups that a full
                // ReValidate repeats. Calc also sets the paged selectables, license servers and
                // mode flags, which ReValidate does not.
                GlobalXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.Global);
                PdmXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.Searchmode);
                PrjPdmXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.ProjectSearchmode);
                ProjectXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.Project);
                PrivateXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.User);
                UnitXmlViewModel = prjObj.App.GetUnitViewModel(GTConfigProType.Unit);
                UnitPdmXmlViewModel = prjObj.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
                UserFolderXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.UserFolder);
                UserPdmXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.UserSearchmode);

                SelectableConfigProViewModelAll = prjObj.App.GetViewModel(GTConfigProType.SelectableAll);
                SelectableConfigProsPaged = prjObj.Model.SelectableConfigProsPaged;

                GlobalUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.Global);
                PdmUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.Searchmode);
                PrjPdmUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.ProjectSearchmode);
                ProjectUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.Project);
                PrivateUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.User);
                UnitUiXmlViewModel = prjObj.App.GetUnitUiViewModel(GTConfigProType.Unit);
                UnitPdmUiXmlViewModel = prjObj.App.GetUnitUiViewModel(GTConfigProType.UnitSearchmode);
                UserFolderUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.UserFolder);
                UserPdmUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.UserSearchmode);

                LicServers = prjObj.App.LicServers;

                CanSelectMode = prjObj.SysEnv.CanSelectMode;
                UseReadOnlyMode = prjObj.Prj.UseReadOnlyMode;
                LangIsSelectable = prjObj.SysEnv.StandardSystemEnvs.DisplayLangSel;
                Version = prjObj.Prj.Version;
                Lang = prjObj.Prj.Lang;

                // The error text is kept only when both an ErrorObject exists and HasErrors is
                // set. The warning text is taken from App.GetError only when the app reports
                // warnings; otherwise both are empty strings.
                ErrorMsg = prjObj.ErrorObject != null && prjObj.HasErrors ? prjObj.ErrorObject.Error : "";
                WarningMsg = prjObj.App.GetError() != null && prjObj.App.HasWarnings() ? prjObj.App.GetError().Error : "";
                HasErrors = prjObj.HasErrors;
                HasWarnings = prjObj.HasWarnings;
            });
        }

        public override void FetchData(long id)
        {
        }

        /// <summary>
        /// Resolves five add-in path lists. The "All" lists go into the Global collections and the
        /// rest go into the user and GARDENOR collections.
        /// </summary>
        public void ResolveAddIns()
        {
            Prj.TryGetTarget(out var prjObj);
            if (prjObj == null)
                return;

            ExtractNames(prjObj.App.AllUserAddInsDependent, GlobalAddInsDependent, prjObj);
            ExtractNames(prjObj.App.AllUserAddInsIndependent, GlobalAddInsIndependent, prjObj);

            ExtractNames(prjObj.App.UserAddInsDependent, UserAddInsDependent, prjObj);
            ExtractNames(prjObj.App.UserAddInsIndependent, UserAddInsIndependent, prjObj);
            ExtractNames(prjObj.App.GardenorAddIns, GardenorAddIns, prjObj);
        }

        /// <summary>
        /// With onlySelectables true, only the selectable list and its filtered copy are rebuilt,
        /// and the config view models are left untouched.
        /// </summary>
        public void ReValidate(bool onlySelectables = false)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // The filtered list is cleared before the project lookup, so it ends up empty if
                // the project is gone.
                SelectableConfigProViewModelAllFiltered.Clear();

                if (!Prj.TryGetTarget(out var prjObj))
                    return;

                // Starts from a new copy of the SelectableAll view model and then appends the
                // visible choose keys, so hidden keys never reach the filter.
                SelectableConfigProViewModelAll = new ObservableCollection<JalleMexOptionsInfo>(prjObj.App.GetViewModel(GTConfigProType.SelectableAll));
                foreach (var target in prjObj.Model.SelectableChooseKeys.Where(x => x.IsVisible))
                {
                    SelectableConfigProViewModelAll.Add(target);
                }

                // An option passes when any ';'-separated FileName entry has exactly one dot, ends
                // with ".addin", or contains an enabled tag (case-insensitive). For example,
                // "a.prt" passes, while "a.b.prt" passes only if it contains an enabled tag. Null
                // options are skipped through the ?. and == true check.
                foreach (var target in SelectableConfigProViewModelAll.Where(x =>
                             x?.FileName.Split(';').Any(y => !(y.Split('.').Length != 2 && !y.EndsWith(".addin")) || prjObj.TagList.Where(t => t.Enabled).Any(s => y.ToLower().Contains(s.Tag.ToLower()))) == true))
                {
                    SelectableConfigProViewModelAllFiltered.Add(target);
                }

                if (onlySelectables)
                    return;

                GlobalXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.Global);
                PdmXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.Searchmode);
                PrjPdmXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.ProjectSearchmode);
                ProjectXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.Project);
                PrivateXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.User);
                UnitXmlViewModel = prjObj.App.GetUnitViewModel(GTConfigProType.Unit);
                UnitPdmXmlViewModel = prjObj.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
                UserFolderXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.UserFolder);
                UserPdmXmlViewModel = prjObj.App.GetViewModel(GTConfigProType.UserSearchmode);

                GlobalUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.Global);
                PdmUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.Searchmode);
                PrjPdmUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.ProjectSearchmode);
                ProjectUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.Project);
                PrivateUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.User);
                UnitUiXmlViewModel = prjObj.App.GetUnitUiViewModel(GTConfigProType.Unit);
                UnitPdmUiXmlViewModel = prjObj.App.GetUnitUiViewModel(GTConfigProType.UnitSearchmode);
                UserFolderUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.UserFolder);
                UserPdmUiXmlViewModel = prjObj.App.GetUiViewModel(GTConfigProType.UserSearchmode);
            });
        }

        /// <summary>
        /// Does nothing unless fullValidation is true. In that case it runs DoValidate and then
        /// DoStarterValidations before reading the results.
        /// </summary>
        public void ReValidateProject(bool fullValidation)
        {
            Prj.TryGetTarget(out var prjObj);
            if (prjObj == null)
                return;

            if (fullValidation)
            {
                prjObj.DoValidate(prjObj.App);
                prjObj.DoStarterValidations(prjObj.App, prjObj.Prj);
                // These flags are read from the App, while ErrorMsg below is gated on the
                // project's own HasErrors.
                HasErrors = prjObj.App.HasErrors();
                HasWarnings = prjObj.App.HasWarnings();

                ErrorMsg = prjObj.ErrorObject != null && prjObj.HasErrors ? prjObj.ErrorObject.Error : "";
                WarningMsg = prjObj.App.GetError() != null && prjObj.App.HasWarnings() ? prjObj.App.GetError().Error : "";
            }
        }

        /// <summary>
        /// Combines both flags, so the error indicator shows for warnings as well as errors.
        /// </summary>
        private void CalcShowErrorFlag()
        {
            HasShowErrorFlag = HasErrors || HasWarnings;
        }

        /// <summary>
        /// For each add-in file it takes an id from the last &lt;ClassId&gt; line, or the file name
        /// when there is none. The display name comes from GetDisplayName in the project language,
        /// then FindName(id), then the file name.
        /// </summary>
        private void ExtractNames(List<string> addIns, ICollection<GTAddOnViewModel> collection, GTInventorProject prj)
        {
            foreach (var addIn in addIns)
            {
                try
                {
                    var lines = File.ReadAllLines(addIn);
                    // When the file holds several ClassId lines, the last one wins.
                    var lastClassId = lines.LastOrDefault(x => x.Contains("<ClassId>"));
                    var id = lastClassId.IsEmpty() ? Path.GetFileName(addIn) : ExtractValue(lastClassId, "<ClassId>", "</ClassId>");
                    id = id.IsEmpty() ? Path.GetFileName(addIn) : id;
                    var lang = prj.Prj.Lang.GetInventorLangProductCode();
                    // When the project language has no product code, "1033" is passed instead.
                    var name = GetDisplayName(lines, lang.IsEmpty() ? "1033" : lang);
                    name = name.IsEmpty() ? FindName(id) : name;
                    // An add-in is skipped when an entry with the same file and the same id
                    // (case-insensitive) already exists, so repeated calls add no duplicates.
                    if (collection.Any(x => string.Equals(x.File, addIn, StringComparison.OrdinalIgnoreCase) && string.Equals(x.Name, id, StringComparison.OrdinalIgnoreCase)) != true)
                        collection.Add(new GTAddOnViewModel(addIn, id, name.IsEmpty() ? Path.GetFileName(addIn) : name, true));
                }
                catch
                {
                    // Any read or parse failure for a path adds a placeholder entry whose id and
                    // name are both this message, and that entry is also deduplicated.
                    var name = $"Add-in not found  {addIn}";
                    if (collection.Any(x => string.Equals(x.File, addIn, StringComparison.OrdinalIgnoreCase) && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)) != true)
                        collection.Add(new GTAddOnViewModel(addIn, name, name, true));
                }
            }
        }

        /// <summary>
        /// Returns the text between the first tag and the first closing tag. For example,
        /// "&lt;ClassId&gt;AB&lt;/ClassId&gt;" gives a = 0 + 9 = 9 and b = 11, so the result is
        /// "AB".
        /// </summary>
        private string ExtractValue(string line, string tag, string closingTag)
        {
            var a = line.IndexOf(tag) + tag.Length;
            var b = line.IndexOf(closingTag);
            // A missing closing tag makes b equal to -1, which yields an empty result, and the
            // caller then falls back to the file name. If the closing tag comes before the value,
            // the length is negative and Substring throws into the caller's catch.
            var result = a > -1 && b > -1 ? line.Substring(a, b - a) : string.Empty;
            return result;
        }

        #endregion
    }
}
