/*
 * Keeps one options view model per GTConfigProType, plus four dictionaries of per-folder view
 * models for the Unit types, and routes every add, get and find call to the right one through a
 * switch on the type. Every view model built in the constructor is given the same AddOnNames
 * collection. A second part gathers the options the user can pick: config options in
 * SelectableConfigProsAll and choose keys in SelectableChooseKeys. Both restore EnabledConfig from
 * the BeforeSync snapshots, matched by FullName. FillPagedSelectables then filters, sorts and
 * deals these into the column collections of SelectableConfigProsPaged, so it only reflects what
 * was added before it runs.
 */
using CreoApp.DApp.Creo;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.Sync;
using Shared.Threading;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace GARDENOR.Shared.DApp.Generic.ViewModel
{
    /// <summary>
    /// Derived handlers fix M, the concrete app view model returned through GetAppViewModel.
    /// </summary>
    public abstract class GTGenericViewModelHandler<M> : IGTViewModelHandler where M : GTAppViewModel
    {
        /// <summary>
        /// NLog logger for this class
        /// </summary>
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maximum number of entries per column of SelectableConfigProsPaged; FillPagedSelectables
        /// recomputes it (at most 10) and ClearViewModels puts it back to 8.
        /// </summary>
        public int RowsCount { get; set; } = 8;

        /// <summary>
        /// Configuration view model for all configurations
        /// </summary>
        private readonly GTGenericConfigViewModel _globalAdminViewModel;
        /// <summary>
        /// Each of these single view models serves exactly one GTConfigProType, chosen by the
        /// switches below.
        /// </summary>
        private readonly GTGenericConfigViewModel _globalViewModel;
        private readonly GTGenericConfigViewModel _pdmAdminViewModel;
        private readonly GTGenericConfigViewModel _pdmViewModel;
        private readonly GTGenericConfigViewModel _privateViewModel;
        private readonly GTGenericConfigViewModel _prjPdmAdminViewModel;
        private readonly GTGenericConfigViewModel _prjPdmViewModel;
        private readonly GTGenericConfigViewModel _projectAdminViewModel;
        private readonly GTGenericConfigViewModel _projectViewModel;
        /// <summary>
        /// Keyed by the directory of the added config file, so each folder of a Unit-type config
        /// gets its own view model; entries are created lazily in AddToConfigViewModel.
        /// </summary>
        private readonly GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> _unitAdminPdmViewModel;
        private readonly GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> _unitAdminViewModel;
        private readonly GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> _unitPdmViewModel;
        private readonly GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> _unitViewModel;
        private readonly GTGenericConfigViewModel _userFolderViewModel;
        private readonly GTGenericConfigViewModel _userPdmViewModel;

        /// <summary>
        /// The view model for AddOns
        /// </summary>
        public ObservableCollection<GTAddOnViewModel> AddOnNames { get; set; } = new ObservableCollection<GTAddOnViewModel>();


        /// <summary>
        /// The App View Model Object for Callbacks
        /// </summary>
        public M AppViewModel { get; set; }

        /// <summary>
        /// Choose keys offered for selection; set only in the constructor, so callers change its
        /// contents, never the instance.
        /// </summary>
        public ObservableCollection<JalleMexOptionsInfo> SelectableChooseKeys { get; }

        /// <summary>
        /// Keep track of user changes before syncs happen
        /// </summary>
        public ObservableCollection<JalleMexOptionsInfo> SelectableChooseKeysBeforeSync { get; set; }

        /// <summary>
        /// Source for all Selectables on the User Interface for the selectable DataGrid
        /// </summary>
        public GTGenericConfigViewModel SelectableConfigProsAll { get; }

        /// <summary>
        /// Keep track of user changes before syncs happen
        /// </summary>
        public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProsBeforeSync { get; set; }

        /// <summary>
        /// Paged collection of selectables for showing on user interface
        /// </summary>
        public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> SelectableConfigProsPaged { get; set; } =
            new ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>();

        /// <summary>
        /// Read by the filters in FillPagedSelectables whenever an entry passes neither the
        /// ".addin" nor the single-dot test, so it must be set before that point is reached.
        /// </summary>
        public GTTagList TagList { get; set; }

        /// <summary>
        /// Builds every view model up front so the lookups below never meet a null field.
        /// </summary>
        protected GTGenericViewModelHandler()
        {
            // AddOnNames is passed to each view model as the instance present now; assigning a new
            // collection to the property later does not reach these already built view models.
            SelectableConfigProsAll = new GTGenericConfigViewModel(AddOnNames);
            _projectViewModel = new GTGenericConfigViewModel(AddOnNames);
            _globalViewModel = new GTGenericConfigViewModel(AddOnNames);
            _pdmViewModel = new GTGenericConfigViewModel(AddOnNames);
            _privateViewModel = new GTGenericConfigViewModel(AddOnNames);
            _globalAdminViewModel = new GTGenericConfigViewModel(AddOnNames);
            _pdmAdminViewModel = new GTGenericConfigViewModel(AddOnNames);
            _prjPdmAdminViewModel = new GTGenericConfigViewModel(AddOnNames);
            _projectAdminViewModel = new GTGenericConfigViewModel(AddOnNames);
            _prjPdmViewModel = new GTGenericConfigViewModel(AddOnNames);

            // The Unit dictionaries start empty and only gain entries when a file of that type is
            // added.
            _unitViewModel = new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();
            _unitPdmViewModel = new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();
            _unitAdminViewModel = new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();
            _unitAdminPdmViewModel = new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();
            _userFolderViewModel = new GTGenericConfigViewModel(AddOnNames);
            _userPdmViewModel = new GTGenericConfigViewModel(AddOnNames);
            // The BeforeSync collections start empty, so nothing is restored until a caller fills
            // them with the previous selections.
            SelectableConfigProsBeforeSync = new ObservableCollection<JalleMexOptionsInfo>();
            SelectableChooseKeysBeforeSync = new ObservableCollection<JalleMexOptionsInfo>();
            SelectableChooseKeys = new ObservableCollection<JalleMexOptionsInfo>();
        }

        /// <summary>
        /// Clears the ViewModels
        /// </summary>
        public void ClearViewModels()
        {
            // Empties the contents of every view model but keeps the instances, so references
            // handed out by GetViewModel or GetUnitViewModel stay valid; the BeforeSync snapshots
            // and AddOnNames are left untouched so selections can be restored after the next fill.
            _globalViewModel.Clear();
            _globalAdminViewModel.Clear();
            _prjPdmViewModel.Clear();
            _prjPdmAdminViewModel.Clear();
            _projectViewModel.Clear();
            _projectAdminViewModel.Clear();
            _pdmViewModel.Clear();
            _pdmAdminViewModel.Clear();
            SelectableConfigProsAll.Clear();
            SelectableChooseKeys.Clear();
            _userFolderViewModel.Clear();
            _privateViewModel.Clear();
            // Only the per-folder view models are cleared; the folder keys stay in the
            // dictionaries and are reused by later adds for the same folder.
            foreach (var kvp in _unitViewModel)
            {
                kvp.Value.Clear();
            }
            foreach (var kvp in _unitPdmViewModel)
            {
                kvp.Value.Clear();
            }
            foreach (var kvp in _unitAdminViewModel)
            {
                kvp.Value.Clear();
            }
            foreach (var kvp in _unitAdminPdmViewModel)
            {
                kvp.Value.Clear();
            }
            _userPdmViewModel.Clear();
            // Same value as the property initializer, so a cleared handler pages like a new one
            // until FillPagedSelectables recomputes it.
            RowsCount = 8;
            // Existing columns are emptied rather than removed, so the column count from the last
            // fill survives until ReValidateSelectables clears the outer collection.
            if (SelectableConfigProsPaged == null) SelectableConfigProsPaged = new ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>();
            else
            {
                foreach (var col in SelectableConfigProsPaged)
                {
                    col?.Clear();
                }
            }
        }

        /// <summary>
        /// Gets the ProOptions View Model based on the path to the configfile
        /// </summary>
        /// <param name="type"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public JalleMexOptionsInfo GetCproViewModelForConfigFile(GTConfigProType type, string file)
        {
            JalleMexOptionsInfo model;
            // Looks the file up in the view model for the type; SelectableAll and any unlisted
            // type give null.
            switch (type)
            {
                case GTConfigProType.Global:
                    model = _globalViewModel.Get(file);
                    break;

                case GTConfigProType.Searchmode:
                    model = _pdmViewModel.Get(file);
                    break;

                case GTConfigProType.ProjectSearchmode:
                    model = _prjPdmViewModel.Get(file);
                    break;

                case GTConfigProType.Project:
                    model = _projectViewModel.Get(file);
                    break;

                case GTConfigProType.GlobalSup:
                    model = _globalAdminViewModel.Get(file);
                    break;

                case GTConfigProType.SearchmodeSup:
                    model = _pdmAdminViewModel.Get(file);
                    break;

                case GTConfigProType.ProjectSearchmodeSup:
                    model = _prjPdmAdminViewModel.Get(file);
                    break;

                case GTConfigProType.ProjectSup:
                    model = _projectAdminViewModel.Get(file);
                    break;

                case GTConfigProType.UserFolder:
                    model = _userFolderViewModel.Get(file);
                    break;

                // The four Unit types have no single view model, so every folder's view model is
                // searched and the first usable hit wins.
                case GTConfigProType.Unit:
                    model = SearchViewModel(_unitViewModel, file);
                    break;

                case GTConfigProType.UnitSearchmode:
                    model = SearchViewModel(_unitPdmViewModel, file);
                    break;

                case GTConfigProType.UnitSup:
                    model = SearchViewModel(_unitAdminViewModel, file);
                    break;

                case GTConfigProType.UnitSupSearchmode:
                    model = SearchViewModel(_unitAdminPdmViewModel, file);
                    break;

                case GTConfigProType.UserSearchmode:
                    model = _userPdmViewModel.Get(file);
                    break;

                case GTConfigProType.User:
                    model = _privateViewModel.Get(file);
                    break;

                // Reached for SelectableAll and any other type not listed, so callers must handle
                // a null result.
                default:
                    model = null;
                    break;
            }

            return model;
        }

        /// <summary>
        /// Gets the Dictionary belonging to the config type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> GetUnitViewModel(GTConfigProType type)
        {
            GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> models;

            // Only the four Unit types have a dictionary; any other type throws instead of
            // returning null.
            switch (type)
            {
                case GTConfigProType.UnitSearchmode:
                    models = _unitPdmViewModel;
                    break;

                case GTConfigProType.Unit:
                    models = _unitViewModel;
                    break;

                case GTConfigProType.UnitSup:
                    models = _unitAdminViewModel;
                    break;

                case GTConfigProType.UnitSupSearchmode:
                    models = _unitAdminPdmViewModel;
                    break;

                default:
                    // Passes the offending value so the exception shows which type was asked for.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return models;
        }

        /// <summary>
        /// Gets the ViewModel belonging to the Config Type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public GTGenericConfigViewModel GetViewModel(GTConfigProType type)
        {
            GTGenericConfigViewModel viewModel;

            // Maps a type to its single view model; the Unit types are not handled here and fall
            // to the default branch.
            switch (type)
            {
                case GTConfigProType.Global:
                    viewModel = _globalViewModel;
                    break;

                case GTConfigProType.Searchmode:
                    viewModel = _pdmViewModel;
                    break;

                case GTConfigProType.ProjectSearchmode:
                    viewModel = _prjPdmViewModel;
                    break;

                case GTConfigProType.Project:
                    viewModel = _projectViewModel;
                    break;

                case GTConfigProType.User:
                    viewModel = _privateViewModel;
                    break;

                case GTConfigProType.UserSearchmode:
                    viewModel = _userPdmViewModel;
                    break;

                case GTConfigProType.UserFolder:
                    viewModel = _userFolderViewModel;
                    break;

                case GTConfigProType.GlobalSup:
                    viewModel = _globalAdminViewModel;
                    break;

                case GTConfigProType.SearchmodeSup:
                    viewModel = _pdmAdminViewModel;
                    break;

                case GTConfigProType.ProjectSearchmodeSup:
                    viewModel = _prjPdmAdminViewModel;
                    break;

                case GTConfigProType.ProjectSup:
                    viewModel = _projectAdminViewModel;
                    break;

                case GTConfigProType.SelectableAll:
                    viewModel = SelectableConfigProsAll;
                    break;

                // Returns a fresh view model that is not stored, so anything added to it is lost
                // and later calls never see it again.
                default:
                    viewModel = new GTGenericConfigViewModel(AddOnNames);
                    break;
            }

            return viewModel;
        }

        /// <summary>
        /// Gets the AppViewModel according to the abstract interface
        /// </summary>
        /// <returns></returns>
        public IGTAppViewModel GetAppViewModel()
        {
            // Exposes the typed AppViewModel through the untyped interface required by
            // IGTViewModelHandler.
            return AppViewModel;
        }

        /// <summary>
        /// Adds a config file to the ViewModel belonging to the Config Type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="file"></param>
        /// <param name="customizationContext"></param>
        /// <returns>The added options info or null</returns>
        public JalleMexOptionsInfo AddToConfigViewModel(IGTGenericProject prj, GTConfigProType type, string file, JalleMexOptionsCustomizationContext customizationContext)
        {
            // Each branch first sets the target's Folder to the file's directory and then adds the
            // file, so Folder always names the folder of the file added last; SelectableAll and
            // unknown types add nothing and return null.
            switch (type)
            {
                case GTConfigProType.Global:
                    // Path.GetDirectoryName("C:\\cfg\\a.pro") gives "C:\\cfg", which becomes
                    // Folder before the file is wrapped in GTFileInfo and added.
                    _globalViewModel.Folder = Path.GetDirectoryName(file);
                    return _globalViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.Searchmode:
                    _pdmViewModel.Folder = Path.GetDirectoryName(file);
                    return _pdmViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.ProjectSearchmode:
                    _prjPdmViewModel.Folder = Path.GetDirectoryName(file);
                    return _prjPdmViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.Project:
                    _projectViewModel.Folder = Path.GetDirectoryName(file);
                    return _projectViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);


                case GTConfigProType.GlobalSup:
                    _globalAdminViewModel.Folder = Path.GetDirectoryName(file);
                    return _globalAdminViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.SearchmodeSup:
                    _pdmAdminViewModel.Folder = Path.GetDirectoryName(file);
                    return _pdmAdminViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.ProjectSearchmodeSup:
                    _prjPdmAdminViewModel.Folder = Path.GetDirectoryName(file);
                    return _prjPdmAdminViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.ProjectSup:
                    _projectAdminViewModel.Folder = Path.GetDirectoryName(file);
                    return _projectAdminViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.User:
                    _privateViewModel.Folder = Path.GetDirectoryName(file);
                    return _privateViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.Unit:
                    var unitFolder = Path.GetDirectoryName(file);
                    // GetDirectoryName returns null for a root path or null input, which cannot
                    // serve as a key, so the file is not added.
                    if (unitFolder == null) return null;
                    // Creates the folder's view model on first use, sharing AddOnNames like all
                    // the others.
                    if (!_unitViewModel.ContainsKey(unitFolder)) _unitViewModel[unitFolder] = new GTGenericConfigViewModel(AddOnNames);
                    var model = _unitViewModel[unitFolder];
                    model.Folder = Path.GetDirectoryName(file);
                    return model.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.UnitSearchmode:
                    var unitPdmFolder = Path.GetDirectoryName(file);
                    if (unitPdmFolder == null) return null;
                    if (!_unitPdmViewModel.ContainsKey(unitPdmFolder)) _unitPdmViewModel[unitPdmFolder] = new GTGenericConfigViewModel(AddOnNames);
                    var modelPdm = _unitPdmViewModel[unitPdmFolder];
                    modelPdm.Folder = Path.GetDirectoryName(file);
                    return modelPdm.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.UnitSup:
                    var unitSupFolder = Path.GetDirectoryName(file);
                    if (unitSupFolder == null) return null;
                    if (!_unitAdminViewModel.ContainsKey(unitSupFolder)) _unitAdminViewModel[unitSupFolder] = new GTGenericConfigViewModel(AddOnNames);
                    var modelSup = _unitAdminViewModel[unitSupFolder];
                    modelSup.Folder = Path.GetDirectoryName(file);
                    return modelSup.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.UnitSupSearchmode:
                    var unitSupPdmFolder = Path.GetDirectoryName(file);
                    if (unitSupPdmFolder == null) return null;
                    if (!_unitAdminPdmViewModel.ContainsKey(unitSupPdmFolder)) _unitAdminPdmViewModel[unitSupPdmFolder] = new GTGenericConfigViewModel(AddOnNames);
                    var modelSupPdm = _unitAdminPdmViewModel[unitSupPdmFolder];
                    modelSupPdm.Folder = Path.GetDirectoryName(file);
                    return modelSupPdm.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.UserFolder:
                    _userFolderViewModel.Folder = Path.GetDirectoryName(file);
                    return _userFolderViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                case GTConfigProType.UserSearchmode:
                    _userPdmViewModel.Folder = Path.GetDirectoryName(file);
                    return _userPdmViewModel.Add(prj, new GTFileInfo(new FileInfo(file)), customizationContext);

                // Types without a view model here, such as SelectableAll, add nothing.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds the options info for a file in the ViewModel belonging to the Config Type
        /// </summary>
        /// <param name="file"></param>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        public JalleMexOptionsInfo FindInfoModel(string file, FileInfo fileInfo, GTConfigProType type)
        {
            // Same routing as GetCproViewModelForConfigFile, but matches with both the path and
            // the FileInfo by calling Find; unknown types give null.
            switch (type)
            {
                case GTConfigProType.Global:
                    return _globalViewModel.Find(file, fileInfo);

                case GTConfigProType.Searchmode:
                    return _pdmViewModel.Find(file, fileInfo);

                case GTConfigProType.ProjectSearchmode:
                    return _prjPdmViewModel.Find(file, fileInfo);

                case GTConfigProType.Project:
                    return _projectViewModel.Find(file, fileInfo);

                case GTConfigProType.GlobalSup:
                    return _globalAdminViewModel.Find(file, fileInfo);


                case GTConfigProType.SearchmodeSup:
                    return _pdmAdminViewModel.Find(file, fileInfo);


                case GTConfigProType.ProjectSearchmodeSup:
                    return _prjPdmAdminViewModel.Find(file, fileInfo);


                case GTConfigProType.ProjectSup:
                    return _projectAdminViewModel.Find(file, fileInfo);


                case GTConfigProType.User:
                    return _privateViewModel.Find(file, fileInfo);

                // Unit types search every folder's view model through the private static overload
                // below.
                case GTConfigProType.Unit:
                    return FindInfoModel(_unitViewModel, file, fileInfo);

                case GTConfigProType.UnitSearchmode:
                    return FindInfoModel(_unitPdmViewModel, file, fileInfo);

                case GTConfigProType.UnitSup:
                    return FindInfoModel(_unitAdminViewModel, file, fileInfo);

                case GTConfigProType.UnitSupSearchmode:
                    return FindInfoModel(_unitAdminPdmViewModel, file, fileInfo);

                case GTConfigProType.UserFolder:
                    return _userFolderViewModel.Find(file, fileInfo);

                case GTConfigProType.UserSearchmode:
                    return _userPdmViewModel.Find(file, fileInfo);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets all Selectables
        /// </summary>
        /// <returns></returns>
        public List<List<object>> GetSelectionPages()
        {
            // Copies each column into a new List of object, so callers get a snapshot that later
            // fills do not change; empty columns are kept as empty lists.
            var ret = new List<List<object>>();

            foreach (var page in SelectableConfigProsPaged)
            {
                var selectionPage = page.Cast<object>().ToList();
                ret.Add(selectionPage);
            }

            return ret;
        }

        /// <summary>
        /// Revalidates Selectables if Possible
        /// </summary>
        public void ReValidateSelectables()
        {
            // Clears the outer collection so FillPagedSelectables rebuilds the columns from
            // scratch, at the current ItemsPerPage count.
            SelectableConfigProsPaged.Clear();

            try
            {
                FillPagedSelectables();
            }
            catch (Exception ex)
            {
                // Exceptions that surface from the FillPagedSelectables call are logged and not
                // rethrown, so a failed layout leaves the columns empty.
                _logger.Error(ex);
            }
        }


        /// <summary>
        /// Adds a new KeyModel to the viewModel
        /// </summary>
        /// <param name="keys"></param>
        public void AddToSelectableChooseKeys(ObservableCollection<JalleMexOptionsInfo> keys)
        {
            // The loop runs inside the delegate given to GTDispatcherHelper.CheckBeginInvokeOnUI,
            // so SelectableChooseKeys changes only when that helper invokes it.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                    {
                                                        foreach (var projectChooseKey in keys)
                                                        {
                                                            // Check only for chooseKeys.
                                                            var any = SelectableChooseKeys.Any(x => x.ChooseKey == projectChooseKey.ChooseKey);
                                                            // Because the check runs against
                                                            // SelectableChooseKeys as it grows, two incoming
                                                            // keys with the same ChooseKey also keep only the
                                                            // first.
                                                            if (any) continue;

                                                            // Use this to keep track of user selections.
                                                            var backupModel = SelectableChooseKeysBeforeSync?.FirstOrDefault(x => x.FullName == projectChooseKey.FullName);
                                                            // The incoming object itself is changed: it takes
                                                            // the EnabledConfig of the snapshot entry with the
                                                            // same FullName, so a user's choice survives a sync.
                                                            if (backupModel != null) projectChooseKey.EnabledConfig = backupModel.EnabledConfig;

                                                            // Added as given, so SelectableChooseKeys and the
                                                            // caller's collection share the same object.
                                                            SelectableChooseKeys.Add(projectChooseKey);
                                                        }
                                                    });
        }

        /// <summary>
        /// Adds a model to the selectable options, keeping the user's previous selection
        /// </summary>
        /// <param name="model"></param>
        public void AddToSelectableConfigViewModel(JalleMexOptionsInfo model)
        {
            // Runs inside the delegate given to CheckBeginInvokeOnUI; no duplicate check is made
            // here before adding.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                    {
                                                        var previousRecord = SelectableConfigProsBeforeSync?.FirstOrDefault(x => x.FullName == model.FullName);
                                                        // The previous EnabledConfig is restored only for
                                                        // models marked IsSelectable; others keep the value
                                                        // they arrived with.
                                                        if (previousRecord != null && model.IsSelectable) model.EnabledConfig = previousRecord.EnabledConfig;
                                                        // The model joins the full list only; it shows in a
                                                        // column after the next FillPagedSelectables.
                                                        SelectableConfigProsAll.Add(model);
                                                    });
        }

        /// <summary>
        /// Fills the paged collection of selectables shown to the user
        /// </summary>
        public void FillPagedSelectables()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                    {
                                                        // Calculate how many pages there will be
                                                        var itemsPerPage = GTGlobals.SystemEnvHandler.GetSysEnv<Database.Model.Templates.System.IGTStandardSystemEnvs>().ItemsPerPage ?? 4;
                                                        // itemsPerPage is the number of columns and falls
                                                        // back to 4 when the setting is null; zero returns
                                                        // early, which also avoids the division below.
                                                        if (itemsPerPage == 0) return;
                                                        // Tops the outer collection up to itemsPerPage
                                                        // columns; columns already there are kept and never
                                                        // removed.
                                                        while (SelectableConfigProsPaged.Count < itemsPerPage)
                                                        {
                                                            SelectableConfigProsPaged.Add(new ObservableCollection<JalleMexOptionsInfo>());
                                                        }

                                                        // Example: 10 options and 3 choose keys with 4
                                                        // columns give 13 / 4 = 3.25.
                                                        decimal pagesCount = SelectableConfigProsAll.Count == 0 && SelectableChooseKeys.Count == 0
                                                                             ? 0
                                                                             : (decimal)(SelectableConfigProsAll.Count + SelectableChooseKeys.Count) / itemsPerPage;
                                                        // Ceiling turns 3.25 into RowsCount 4; from 10
                                                        // upward the rows per column stay at 10.
                                                        RowsCount = pagesCount < 10 ? (int)Math.Ceiling(pagesCount) : 10;

                                                        // Index of the column that receives the next entry.
                                                        var pageCount = 0;

                                                        // An option is shown if its file name ends in
                                                        // ".addin", has exactly one dot, or contains the tag
                                                        // of any enabled entry in TagList, compared
                                                        // case-insensitively. Other options stay in
                                                        // SelectableConfigProsAll but get no column. TagList
                                                        // is the project's, set when the project takes this
                                                        // handler as its Model.
                                                        var skippedConfigs =
                                                            new ObservableCollection<JalleMexOptionsInfo>(
                                                                                                           SelectableConfigProsAll
                                                                                                               .Where(x => x.FileName.EndsWith(".addin")
                                                                                                                           || x.FileName.Split('.').Length == 2
                                                                                                                           || TagList.Where(t => t.Enabled)
                                                                                                                                     .Any(s => x.FileName.ToLower().Contains(s.Tag.ToLower()))));
                                                        // Choose keys must be IsVisible; their FileName may
                                                        // list several names joined by ';', and a key passes
                                                        // if any part has exactly one dot or contains an
                                                        // enabled tag, case-insensitively, so "a.pro;b.x.y"
                                                        // passes on "a.pro".
                                                        var combinedConfigs = SelectableChooseKeys
                                                                              .Where(x => x.IsVisible
                                                                                          && (Array.Exists(x.FileName.Split(';'), y => y.Split('.').Length == 2)
                                                                                              || TagList.Where(t => t.Enabled)
                                                                                                        .Any(s => Array.Exists(x.FileName.Split(';'), y => y.ToLower().Contains(s.Tag.ToLower())))));

                                                        // Choose keys that pass join the filtered options so
                                                        // both are sorted and laid out together.
                                                        foreach (var item in combinedConfigs)
                                                        {
                                                            skippedConfigs.Add(item);
                                                        }

                                                        // Sorted by Position, then SelectionName, then
                                                        // FullName, so equal positions still give a stable
                                                        // column order.
                                                        var sortedSkippedConfigs =
                                                            skippedConfigs.OrderBy(x => x.Position).ThenBy(x => x.SelectionName).ThenBy(x => x.FullName);
                                                        // Entries are dealt round-robin: with 4 columns,
                                                        // entries 0 to 3 go to columns 0 to 3 and entry 4 to
                                                        // column 0 again; a column already holding RowsCount
                                                        // entries skips its turn and that entry is not
                                                        // shown.
                                                        foreach (var option in sortedSkippedConfigs)
                                                        {
                                                            // Add to last column that still has space
                                                            if (SelectableConfigProsPaged[pageCount].Count < RowsCount) SelectableConfigProsPaged[pageCount].Add(option);
                                                            // The column index moves on whether or not the entry
                                                            // was added.
                                                            pageCount++;
                                                            // Wraps back to the first column after the last,
                                                            // with itemsPerPage as the bound and not the
                                                            // possibly larger column count.
                                                            if (pageCount >= itemsPerPage) pageCount = 0;
                                                        }
                                                    });
        }

        /// <summary>
        /// Sets all Options to the state selected
        /// </summary>
        /// <param name="state"></param>
        public void SetAllSelectables(bool state)
        {
            // Only change visible ChooseKey
            foreach (var key in SelectableChooseKeys.Where(key => key.IsVisible))
            {
                // Entries that are not IsVisible keep their EnabledConfig.
                key.EnabledConfig = state;
            }

            // Only change visible Options
            foreach (var cpro in SelectableConfigProsAll.Where(cpro => cpro.IsVisible))
            {
                cpro.EnabledConfig = state;
            }
        }

        /// <summary>
        /// Finds the first options info with a name for a file in the given view models
        /// </summary>
        /// <param name="viewModels"></param>
        /// <param name="file"></param>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        private static JalleMexOptionsInfo FindInfoModel(GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> viewModels, string file, FileInfo fileInfo)
        {
            // Asks each folder's view model in the dictionary's enumeration order and returns the
            // first match that is not null and whose FullName does not report IsEmpty; null if
            // none does.
            return viewModels.Select(kvp => kvp.Value.Find(file, fileInfo)).FirstOrDefault(f => f != null && !f.FullName.IsEmpty());
        }

        /// <summary>
        /// Same search as the overload above but by Get with the path only; used by
        /// GetCproViewModelForConfigFile for the Unit types.
        /// </summary>
        private static JalleMexOptionsInfo SearchViewModel(GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> unitProViewModel, string file)
        {
            // Only the first usable hit counts, so if two folders both hold a match, which one is
            // returned depends on enumeration order.
            return unitProViewModel.Select(model => model.Value.Get(file)).FirstOrDefault(f => f != null && !f.FullName.IsEmpty());
        }
    }
}
