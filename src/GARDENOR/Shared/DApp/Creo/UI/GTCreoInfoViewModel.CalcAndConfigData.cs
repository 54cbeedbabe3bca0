/*
 * Builds the display state of a Creo project info panel from a weakly referenced project. Calc
 * runs on the UI thread and copies names, paths, release text, messages, license data and the many
 * config-option view models from the project and its app onto this view model. Setting UserUi
 * derives that file's folder, size and change date, and those of its ".old" sibling, blanking any
 * value that cannot be read. ChangeSetting writes language and start key choices back to the
 * project or to the user customization store. GetConfigData collects config options in a fixed
 * order, adding unit options only when the advanced license flag is set.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using PostSharp.Patterns.Model;
using Api.Enums;
using Api.Enums.ELROTRA;
using GARDENOR.Core;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.App;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Threading;
using Shared.Util;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Sync;
using GARDENOR.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DB.DTO;

#endregion

namespace GARDENOR.Shared.DApp.Creo.UI {
    public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable {
        #region Public Properties

        /// <summary>
        /// This and the other three unit dictionaries are assigned only by Calc from the app's
        /// GetUnitViewModel results, so they stay null until Calc has run once against a live
        /// project.
        /// </summary>
        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitCproViewModel {
            get;
            private set;
        }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitCsupViewModel {
            get;
            private set;
        }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitSearchmodeCproViewModel {
            get;
            private set;
        }

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitSearchModeCsupViewModel {
            get;
            private set;
        }

        public GTGenericConfigViewModel UserFolderCproViewModel {
            get;
            private set;
        }

        public GTGenericConfigViewModel UserSearchmodeCproViewModel {
            get;
            private set;
        }

        public string UserUi {
            get => _userUi;
            set {
                SetProperty(ref _userUi, value);
                OnPropertyChanged(nameof(UserUi));
                try {
                    // A null parent, or an exception for a malformed path, leaves the destination
                    // empty instead of propagating.
                    UserUiDestination = GTPathUtil.GetParentDirectory(_userUi) ?? string.Empty;
                }
                catch {
                    UserUiDestination = string.Empty;
                }

                try {
                    // Reading Length throws when the file does not exist, so a missing file blanks
                    // both its size and its change date.
                    FileInfo userUI = new FileInfo(_userUi);
                    UserUiLength = GTSyncFileUtil.GetSizeWithUnit(userUI.Length);
                    UserUiChangeDate = userUI.LastWriteTime.ToString();
                }
                catch {
                    UserUiLength = string.Empty;
                    UserUiChangeDate = string.Empty;
                }

                try {
                    FileInfo userUIOld = new FileInfo(_userUi + ".old");
                    UserUiOldLength = GTSyncFileUtil.GetSizeWithUnit(userUIOld.Length);
                    UserUiOldChangeDate = userUIOld.LastWriteTime.ToString();
                }
                catch {
                    UserUiOldLength = string.Empty;
                    UserUiOldChangeDate = string.Empty;
                }
            }
        }

        public string UserUiChangeDate {
            get;
            set;
        }

        public string UserUiDestination {
            get;
            set;
        }

        public string UserUiLength {
            get;
            set;
        }

        public string UserUiOldChangeDate {
            get;
            set;
        }

        public string UserUiOldLength {
            get;
            set;
        }

        public string WarningMsg {
            // Falls back to the error text when no warning is set. With warning "" and error "X"
            // the getter returns "X", so a bound warning field also shows errors.
            get => _warningMsg.IsEmpty() ? _errorMsg : _warningMsg;
            set {
                SetProperty(ref _warningMsg, value);
                OnPropertyChanged(nameof(WarningMsg));
            }
        }

        public string Windchill {
            get;
            set;
        }

        public string WorkingDir {
            get;
            set;
        }

        #endregion

        #region Public Methods and Operators

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Prj is a weak reference, so the change is dropped silently when there is no reference or
        /// the project has been collected.
        /// </summary>
        protected override void ChangeSetting(string propertyName) {
            if (Prj == null)
                return;

            Prj.TryGetTarget(out GTCreoProject target);

            if (target == null)
                return;

            if (propertyName == nameof(Lang)) {
                // Scans the enum values for the one equal to Lang and stores it as a number
                // string. Lang 3 gives TxtLangId "3". A Lang value outside the enum writes
                // nothing.
                Array values = Enum.GetValues(typeof(GTCreoLangId));
                foreach (int value in values.Cast<int>().Where(val => val == (int)Lang))
                    target.Prj.TxtLangId = value.ToString();
            } else if (propertyName == nameof(SelectedStartKey)) {
                // The chosen key's id is stored per project id under "txtProeKey" rather than on
                // the project object.
                GTGlobals.UserCustomization.AddUserCustomization(target.Prj.IntProjectId, "txtProeKey", SelectedStartKey.KeyId.ToString());
            }
        }

        /// <summary>
        /// Only LicenseViewModel is released, and only on the explicit Dispose path.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing)
                LicenseViewModel?.Dispose();
        }

        #endregion

        // ReSharper disable once TooManyDeclarations
        public void Calc() {
            // The target is resolved inside the dispatched action, so a project collected before
            // the action runs leaves every property unchanged.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
                Prj.TryGetTarget(out GTCreoProject target);

                if (target == null)
                    return;

                LicServers = target.App.LicServers;
                Features = target.App.Features;
                Name = target.Prj.TxtProjectName;
                Dir = target.App.AppDefinition.GetInstallDir();
                // An empty project key keeps the previous Startkey, while CompleteStartkey is
                // cleared.
                Startkey = target.Prj.TxtProeKey.IsEmpty() ? Startkey : target.Prj.TxtProeKey;
                CompleteStartkey = target.Prj.TxtProeKey.IsEmpty() ? string.Empty : target.App.AppDefinition.GetPsfFile(target.Prj.TxtProeKey);
                DataDir = target.Prj.TxtElrotraData;
                ProjectDir = target.Prj.TxtApplprojectdir;
                WorkingDir = target.App.WorkingDir;
                Information = target.Prj.TxtComment;
                string release = target.App.GetRelease() == target.App.GetVersion() ? target.App.GetRelease() : $"{target.App.GetRelease()} {target.App.GetVersion()}";
                string extern2 = target.Prj.UseExternStart == 1 ? "(Extern)" : "";
                Release = $"Creo {target.Prj.GetCreoType()} {release} (64Bit) {extern2}";
                Shipcode = target.App.GetVersion();
                // The alternative path is offered only when the system enables it and the app
                // definition is newer than 9.0.2.0.
                ShowAltPath = target.SysEnv.UseAltPath == GTYesNo.Yes && target.App.AppDefinition.IsHigherThan("9.0.2.0");
                AltPath = target.SysEnv.AltPath;
                try {
                    // Empty or non-numeric TxtLangId makes int.Parse throw, which maps to
                    // GTCreoLangId.None.
                    Lang = (GTCreoLangId)int.Parse(target.Prj.TxtLangId);
                }
                catch {
                    Lang = GTCreoLangId.None;
                }

                // Both messages read the same ErrorObject.Error text. The HasErrors and
                // HasWarnings flags decide which of them receives it.
                ErrorMsg = target.ErrorObject != null && target.HasErrors ? target.ErrorObject.Error : "";
                WarningMsg = target.ErrorObject != null && target.HasWarnings ? target.ErrorObject.Error : "";
                LangIsSelectable = target.SysEnv.StandardSystemEnvs.DisplayLangSel;
                CreoIsSelectable = target.SysEnv.DisplayCreoSel;
                GlobalCsupViewModel = target.App.GetViewModel(GTConfigProType.GlobalSup);
                SearchModeCsupViewModel = target.App.GetViewModel(GTConfigProType.SearchmodeSup);
                UnitCsupViewModel = target.App.GetUnitViewModel(GTConfigProType.UnitSup);
                UnitSearchModeCsupViewModel = target.App.GetUnitViewModel(GTConfigProType.UnitSupSearchmode);
                PrjSearchModeCsupViewModel = target.App.GetViewModel(GTConfigProType.ProjectSearchmodeSup);
                ProjectCsupViewModel = target.App.GetViewModel(GTConfigProType.ProjectSup);
                GlobalCproViewModel = target.App.GetViewModel(GTConfigProType.Global);
                SearchModeCproViewModel = target.App.GetViewModel(GTConfigProType.Searchmode);
                PrjSearchModeCproViewModel = target.App.GetViewModel(GTConfigProType.ProjectSearchmode);
                ProjectCproViewModel = target.App.GetViewModel(GTConfigProType.Project);
                PrivateCproViewModel = target.App.GetViewModel(GTConfigProType.User);
                UnitCproViewModel = target.App.GetUnitViewModel(GTConfigProType.Unit);
                UnitSearchmodeCproViewModel = target.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
                UserFolderCproViewModel = target.App.GetViewModel(GTConfigProType.UserFolder);
                UserSearchmodeCproViewModel = target.App.GetViewModel(GTConfigProType.UserSearchmode);
                SelectableConfigProViewModelAll = target.App.GetViewModel(GTConfigProType.SelectableAll);
                SelectableConfigProsPaged = target.Model.SelectableConfigProsPaged;
                TkInfoModel = target.App.TkInfoModel;

                // When Creo is not selectable, ShipcodeRange keeps whatever value it had before.
                if (CreoIsSelectable == GTYesNo.Yes)
                    ShipcodeRange = GTAppDefinitionRegistry.GetRegistry().GetVersionRange(target.Prj.GetCreoRelease().GetDefinitionAttribute(), target.Prj.GetCreoType().GetStringAttribute(), target.Prj.LowestShipCode, target.Prj.HighestShipCode);

                HasErrors = target.HasErrors;
                HasWarnings = target.HasWarnings;
                LicCalc = target.SysEnv.ShowLics == GTYesNo.Yes;

                // The list is rebuilt only when it currently holds an inactive key. It then keeps
                // the active keys, sorted by SortPos and then DisplayName. An empty list is never
                // rebuilt here.
                if (StartKeyList.Any(x => !x.Active))
                    StartKeyList = new ObservableCollection<GTPsfKeyUsageDto>(
                                   target.PsfKeyList.Where(o => o.Active)
                                         .OrderBy(o => o.SortPos)
                                         .ThenBy(o => o.DisplayName));
            });
        }

        /// <summary>
        /// Does nothing with the id. This view model's fields are filled by Calc.
        /// </summary>
        public override void FetchData(long id) {}

        // ReSharper disable once TooManyDeclarations
        public IEnumerable<GTPtcConfigOption> GetConfigData() {
            // The order of the Add calls below sets the order of options in the returned sequence.
            List<GTPtcConfigOption> options = new List<GTPtcConfigOption>();
            AddGlobal(options);

            // Unit options are included only when GTGlobals.HasAdvExtLic is set, so without it the
            // result holds global, project, user and sup options only.
            if (GTGlobals.HasAdvExtLic)
                AddUnit(options);

            AddProject(options);
            AddUser(options);
            AddSups(options);
            return options;
        }
    }
}
