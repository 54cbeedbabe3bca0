/*
 * Fills the SolidWorks info view model from a weakly referenced project and keeps it current. Calc
 * copies names, directories, config view models, license servers, language and error state from
 * the project through the UI dispatcher helper. ReValidate rebuilds the filtered list of
 * selectable options and, unless asked for only those, refreshes the config view models.
 * ReValidateProject clears licenses and, on a full pass, reruns project validation and recomputes
 * error and warning state. Setting SelectedIndex records the value per project in a shared helper,
 * and Dispose releases the license view model.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using App_SolidWorks.DApp.SolidWorks.Enums;
using CommunityToolkit.Mvvm.DependencyInjection;
using CreoApp.DApp.Creo.UI.Starter.Helper;
using Database.Model.System;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.DApp.SolidWorks.License.events;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Shared.DApp.SolidWorks.UI
{
    public partial class GTSolidWorksInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        #region Properties

        public string ProjectDir { get; set; }

        public GTGenericConfigViewModel ProjectSldregViewModel { get; private set; }

        public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> SelectableConfigProsPaged { get; private set; }

        public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAll { get; set; }

        public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAllFiltered { get; private set; }

        /// <summary>
        /// The index is stored in the shared helper, keyed by project, only when the value actually
        /// changes, the project target is still alive and a GTSelectedInfoHelper is registered;
        /// otherwise it stays local.
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (SetProperty(ref _selectedIndex, value) && Prj != null)
                    if (Prj.TryGetTarget(out var prj) && Ioc.Default.GetService<GTSelectedInfoHelper>() is { } helper)
                        helper[prj] = SelectedIndex;
            }
        }

        public override int SortPos { get; set; }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitPdmSldregViewModel { get; private set; }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitSldregViewModel { get; private set; }

        public GTGenericConfigViewModel UserFolderSldregViewModel { get; private set; }

        public GTGenericConfigViewModel UserPdmSldregViewModel { get; private set; }

        public GTSolidWorksVersion Version { get; set; }

        /// <summary>
        /// Reading falls back to the error text when no warning is stored, so a binding to this
        /// property shows the error if there is no warning; setting stores only the warning.
        /// </summary>
        public string WarningMsg
        {
            get => _warningMsg.IsEmpty() ? _errorMsg : _warningMsg;
            set => SetProperty(ref _warningMsg, value);
        }
        #endregion Properties

        /// <summary>
        /// Dispose(true) releases managed state, and the finalizer is suppressed because nothing is
        /// left for it to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Methods

        /// <summary>
        /// Only a Lang change is written back to the project; any other property name is ignored,
        /// as is a call with no project reference or a collected one.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
            if (Prj is null) return;
            Prj.TryGetTarget(out var prj);
            if (prj is null) return;
            if (propertyName == nameof(Lang)) prj.Prj.Lang = Lang;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Nothing is released on the finalizer path, so the license view model is disposed
            // only through an explicit Dispose.
            if (!disposing) return;
            LicenseViewModel?.Dispose();
        }

        /// <summary>
        /// The whole refresh is queued through the dispatcher helper, so the properties are updated
        /// after the helper runs the lambda, not necessarily before Calc returns.
        /// </summary>
        public void Calc()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
                // If the project has been collected, no property is touched and the previous
                // values remain.
                Prj.TryGetTarget(out var prj);
                if (prj == null) return;
                Name = prj.Prj.ProjectName;
                ProjectDir = prj.Prj.ProjectDir;
                DataDir = prj.Prj.DataDir;
                // The install directory comes from the system environment first, then from the
                // project's own value when its version is Global and that value is not empty, and
                // finally from the application definition's SolidWorks folder if it is still
                // empty.
                InstallDir = prj.SysEnv.InstallDir;
                if (prj.Prj.Version == GTSolidWorksVersion.Global && !prj.Prj.InstallDir.IsEmpty() )
                    InstallDir = prj.Prj.InstallDir;
                if (InstallDir.IsEmpty())
                    InstallDir = prj.App.AppDefinition.SolidWorksFolder;
                GlobalSldregViewModel = prj.App.GetViewModel(GTConfigProType.Global);
                PdmSldregViewModel = prj.App.GetViewModel(GTConfigProType.Searchmode);
                PrjPdmSldregViewModel = prj.App.GetViewModel(GTConfigProType.ProjectSearchmode);
                ProjectSldregViewModel = prj.App.GetViewModel(GTConfigProType.Project);
                PrivateSldregViewModel = prj.App.GetViewModel(GTConfigProType.User);
                UnitSldregViewModel = prj.App.GetUnitViewModel(GTConfigProType.Unit);
                UnitPdmSldregViewModel = prj.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
                UserFolderSldregViewModel = prj.App.GetViewModel(GTConfigProType.UserFolder);
                UserPdmSldregViewModel = prj.App.GetViewModel(GTConfigProType.UserSearchmode);
                SelectableConfigProViewModelAll =  prj.App.GetViewModel(GTConfigProType.SelectableAll);
                SelectableConfigProsPaged = prj.Model.SelectableConfigProsPaged;
                // start license
                LicServers = prj.App.LicServers ?? string.Empty;
                // One license context message is sent per server; the semicolon list skips empty
                // parts, so "a;;b;" yields two servers, and no server or an empty string sends none.
                foreach (var server in LicServers.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    GTMessenger.Send(new GTAddSwLicContextMessage(server,prj.App.GetLmUtilExe(), prj.SysEnv.TimeoutFlexNetServer.AsMilliseconds()));
                // License display is switched on only when ShowLics is exactly Yes.
                LicCalc = prj.SysEnv.ShowLics == GTYesNo.Yes;
                LangIsSelectable = prj.SysEnv.StandardSystemEnvs.DisplayLangSel;
                AddInInfoModel = prj.App.AddInInfoModel;
                Version = prj.Prj.Version;
                Lang = prj.Prj.Lang;

                // The error text is set only when an error object exists and the project reports
                // errors; otherwise it is cleared to an empty string.
                ErrorMsg = prj.ErrorObject != null && prj.HasErrors ? prj.ErrorObject.Error : "";
                WarningMsg = prj.App.GetError() != null && prj.App.HasWarnings() ?  prj.App.GetError().Error : "";
                DefaultConfig = prj.App.GetDefaultConfig(prj, prj.App);
                HasErrors = prj.HasErrors;
                HasWarnings = prj.HasWarnings;
            });
        }

        public override void FetchData(long id)
        {
        }

        /// <summary>
        /// Each toolkit entry's names are added to AddInNames, so AddInInfoModel must already be
        /// set, which Calc does.
        /// </summary>
        public void ResolveAddInNames()
        {
            // resolve AddIn Names
            foreach (var entry in AddInInfoModel.ToolkitEntries)
            {
                ExtractNames(entry, AddInNames);

            }
        }

        public void ReValidate(bool onlySelectables = false)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
                // The filtered list is cleared before the project check, so a collected project
                // leaves it empty.
                SelectableConfigProViewModelAllFiltered.Clear();
                if (!Prj.TryGetTarget(out var prj)) return;
                // Copying into a new collection lets the visible chooser keys be appended without
                // changing the collection the app returned.
                SelectableConfigProViewModelAll = new ObservableCollection<JalleMexOptionsInfo>(prj.App.GetViewModel(GTConfigProType.SelectableAll));
                foreach (var item in prj.Model.SelectableChooseKeys.Where(x => x.IsVisible))
                    SelectableConfigProViewModelAll.Add(item);
                // An item is kept if any semicolon part of its FileName has exactly one dot
                // ("a.cfg" splits into two pieces, "a.b.cfg" into three and fails), or if any part
                // contains an enabled tag, compared case-insensitively.
                foreach (var item in SelectableConfigProViewModelAll.Where(x => x != null && (Array.Exists(x.FileName.Split(';'), y => y.Split('.').Length == 2) ||
                           prj.TagList.Where(t => t.Enabled).Any(s =>
                               Array.Exists(x.FileName.Split(';'), y =>
                                   y.ToLower().Contains(s.Tag.ToLower()))))))
                    SelectableConfigProViewModelAllFiltered.Add(item);
                // A selectables-only pass stops here and leaves the config view models unchanged.
                if (onlySelectables) return;
                GlobalSldregViewModel = prj.App.GetViewModel(GTConfigProType.Global);
                PdmSldregViewModel = prj.App.GetViewModel(GTConfigProType.Searchmode);
                PrjPdmSldregViewModel = prj.App.GetViewModel(GTConfigProType.ProjectSearchmode);
                ProjectSldregViewModel = prj.App.GetViewModel(GTConfigProType.Project);
                PrivateSldregViewModel = prj.App.GetViewModel(GTConfigProType.User);
                UnitSldregViewModel = prj.App.GetUnitViewModel(GTConfigProType.Unit);
                UnitPdmSldregViewModel = prj.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
                UserFolderSldregViewModel = prj.App.GetViewModel(GTConfigProType.UserFolder);
                UserPdmSldregViewModel = prj.App.GetViewModel(GTConfigProType.UserSearchmode);
            });
        }

        /// <summary>
        /// Only the license clearing goes through the dispatcher; the validation below runs on the
        /// calling thread.
        /// </summary>
        public void ReValidateProject(bool fullValidation)
        {
            if (!Prj.TryGetTarget(out var prj)) return;
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => LicenseViewModel?.ClearLics());

            // A non-full pass only clears the licenses.
            if (!fullValidation) return;
            prj.DoValidate(prj.App);
            prj.DoStarterValidations(prj.App, prj.Prj);
            prj.ProjectInfoUi?.SetNewLicenseContext();
            // The flags here are read from the application, while Calc reads them from the
            // project.
            HasErrors = prj.App.HasErrors();
            HasWarnings = prj.App.HasWarnings();
            ErrorMsg = prj.ErrorObject != null && prj.HasErrors ? prj.ErrorObject.Error : "";
            WarningMsg = prj.App.GetError() != null && prj.App.HasWarnings() ? prj.App.GetError().Error : "";
        }

        /// <summary>
        /// The entry is added under the fixed prefix plus ProtkDat only when no entry with the same
        /// file and name, ignoring case, is already present, so repeated resolution adds no
        /// duplicates.
        /// </summary>
        private void AddNotFound(GTToolkitEntryViewModel entry, ObservableCollection<GTAddOnViewModel> addInNames)
        {
            var name = "AddIn not found  " + entry.ProtkDat;
            if (!addInNames.Any(x => string.Equals(x.File, entry.ConfigProPath, StringComparison.OrdinalIgnoreCase) &&
                                     string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
                addInNames.Add(new GTAddOnViewModel(entry.ConfigProPath, name, name, true));
        }

        /// <summary>
        /// The show-error flag is true when there are errors, warnings or both.
        /// </summary>
        private void CalcShowErrorFlag() => HasShowErrorFlag = HasErrors || HasWarnings;

        #endregion Methods
    }
}
