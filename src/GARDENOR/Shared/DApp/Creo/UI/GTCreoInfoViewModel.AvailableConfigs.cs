/*
 * Builds the per-project Creo view model's lists of available configuration entries and preference
 * keys. GetPsfKeys reads up to three key files (protk.dat, prodev.dat, creotk.dat) into one list
 * numbered in read order. LoadTemplateViewModel turns that list into the project's array of
 * display names and then calls SupprotModeToProMode on the application's support-mode models.
 * LoadConfigAvailable fills the selectable lists and, unless asked for selectables only, fetches
 * one dependency controller per config scope from the application.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Api.Enums;
using Api.Enums.ELROTRA;
using CreoApi;
using CreoApp.DApp.Creo;
using CreoApp.DBase.API.Creo.DTO;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Core.DApp.Options;
using GARDENOR.Core.DKernel.Common;
using GARDENOR.Shared.DApp.Actions.Commands;
using GARDENOR.Shared.DApp.Creo.Dto;
using GARDENOR.Shared.DApp.Creo.Info;
using GARDENOR.Shared.DApp.Configuration;
using GARDENOR.Shared.DApp.Creo.Settings;
using GARDENOR.Shared.DApp.Generic.Config;
using GARDENOR.Shared.DApp.Generic.Parameter;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.Kernel.ViewModel;
using GARDENOR.Shared.DApp.Options.Config;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DApp.Enums;
using GARDENOR.Shared.DB.DTO;
using CreoAPI;
using NLog;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.Creo.UI;

/// <summary>
/// Per-project info for creo
/// </summary>
public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable
{
    #region Properties

    /// <summary>
    /// Gets or sets all installed languages
    /// </summary>
    public ObservableCollection<GTCreoLangId> InstalledLang { get; set; }

    /// <summary>
    /// Gets or sets Information
    /// </summary>
    public string Information { get; set; }

    #endregion

    #region ViewModel list

    #region Presets

    /// <summary>
    /// Returns protk entries first, then prodev, then creotk; a null or empty directory, or a
    /// missing file, adds nothing for that source.
    /// </summary>
    private static IEnumerable<GTPsfKeyUsageDto> GetPsfKeys(
        string protk = null,
        string prodev = null, 
        string creotk = null)
    {
        var keys = new List<GTPsfKeyUsageDto>();
        // The counter is shared by all three files, so SortPos keeps running across them: two
        // protk lines get 1 and 2, and the first prodev line gets 3.
        var sortPos = 0;
        
        var codePage = GTConstants.CIS_W_CODE_PAGE.TryGetDefaultEncoding();
        
        // An empty directory gives a null path, and File.Exists(null) returns false, so that
        // source is skipped without throwing.
        var protkPath = protk is not { Length: > 0 } protkDir
            ? default
            : Path.Combine(protkDir, @"protk.dat");

        // Lines that are empty or start with '#' are dropped; AddRange enumerates the query at
        // once, so sortPos is incremented in file order before the next file is read.
        keys.AddRange(File.Exists(protkPath) 
                ? File.ReadAllLines(protkPath, codePage)
                    .Where(o => o.Length > 0 && o[0] != '#')
                    .Select(o =>
                    {
                        // Only the first space splits: "abc Some Name" gives key "abc" and display
                        // name "Some Name".
                        var sep = o.IndexOf(" ", StringComparison.Ordinal);
                        // A line with no space is read as a key whose display name is the key
                        // itself; other non-comment lines hold "key name".
                        var add = new GTPsfKeyUsageDto(
                            off: false,
                            sortPos: ++sortPos,
                            psfKey: sep < 0 ? o : o.Substring(0, sep),
                            displayName: sep < 0 ? o : o.Substring(sep + 1),
                            description: default);
                        return add;
                    })
            : []);
        
        var prodevPath = prodev is not { Length: > 0 } prodevDir
            ? default
            : Path.Combine(prodevDir, @"prodev.dat");

        keys.AddRange(File.Exists(prodevPath) 
                ? File.ReadAllLines(prodevPath, codePage)
                    .Where(o => o.Length > 0 && o[0] != '#')
                    .Select(o =>
                    {
                        var sep = o.IndexOf(" ", StringComparison.Ordinal);
                        // Unlike protk entries, prodev entries are created with off set to true.
                        var add = new GTPsfKeyUsageDto(
                            off: true,
                            sortPos: ++sortPos,
                            psfKey: sep < 0 ? o : o.Substring(0, sep),
                            displayName: sep < 0 ? o : o.Substring(sep + 1),
                            description: default);
                        return add;
                    })
            : []);
        
        var creotkPath = creotk is not { Length: > 0 } creotkDir
            ? default
            : Path.Combine(creotkDir, @"creotk.dat");

        keys.AddRange(File.Exists(creotkPath) 
                ? File.ReadAllLines(creotkPath, codePage)
                    .Where(o => o.Length > 0 && o[0] != '#')
                    .Select(o =>
                    {
                        var sep = o.IndexOf(" ", StringComparison.Ordinal);
                        // Creotk entries are also created with off set to true.
                        var add = new GTPsfKeyUsageDto(
                            off: true,
                            sortPos: ++sortPos,
                            psfKey: sep < 0 ? o : o.Substring(0, sep),
                            displayName: sep < 0 ? o : o.Substring(sep + 1),
                            description: default);
                        return add;
                    })
            : []);

        return keys;
    }
    #endregion

    #region PreferenceKeys


    // SELECTABLE
    private ObservableCollection<JalleMexOptionsInfo> _selectableConfigProViewModelAll = [];
    public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAll
    {
        get => _selectableConfigProViewModelAll;
        // Replacing the collection raises PropertyChanged so bound views pick up the new instance;
        // changes made inside the collection raise its own collection events instead.
        set
        {
            _selectableConfigProViewModelAll = value;
            OnPropertyChanged(nameof(SelectableConfigProViewModelAll));
        }
    }
    /// <summary>
    /// Subset of SelectableConfigProViewModelAll that LoadConfigAvailable refills on every call.
    /// </summary>
    public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAllFiltered { get; set; } = [];


    /// <summary>
    /// Each controller is replaced by LoadConfigAvailable with the one the application returns for
    /// the matching GTConfigProType.
    /// </summary>
    public GTConfigDependencyControler<JalleMexOptionsInfo> GlobalCsupViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> SearchModeCsupViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> UnitSearchModeCsupViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> PrjSearchModeCsupViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> ProjectCsupViewModel { get; set; }

    public GTConfigDependencyControler<JalleMexOptionsInfo> GlobalCproViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> SearchModeCproViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> PrjSearchModeCproViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> ProjectCproViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> PrivateCproViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> UnitCproViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> UnitSearchmodeCproViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> UserFolderCproViewModel { get; set; }
    public GTConfigDependencyControler<JalleMexOptionsInfo> UserSearchmodeCproViewModel { get; set; }

    #endregion
    #endregion

    #region Public

    #region TemplateKeys

    /// <summary>
    /// Uses the project's DirPR, DirDE and CreoSystemDir as the protk, prodev and creotk
    /// directories.
    /// </summary>
    private void LoadTemplateViewModel(GTCreoProject prj)
    {
        var psfkeys = GetPsfKeys(protk: prj.Model.DirPR, prodev: prj.Model.DirDE, creotk: prj.Model.CreoSystemDir);

        // Only active keys are kept, ordered by their running SortPos, so the stored array keeps
        // the protk, prodev, creotk file order.
        prj.Model.PsfKeys = psfkeys
                .Where(o => o.Active)
                .OrderBy(o => o.SortPos)
                .Select(o => o.DisplayName)
                .ToArray();

        // The five support-mode models are passed one by one before the final call with no model.
        prj.App.SupprotModeToProMode(true, m: prj.App.Model.CsupViewModel);
        prj.App.SupprotModeToProMode(true, m: prj.App.Model.CsupSearchModeViewModel);
        prj.App.SupprotModeToProMode(true, m: prj.App.Model.CsupProjectViewModel);
        prj.App.SupprotModeToProMode(true, m: prj.App.Model.CsupProjectSearchModeViewModel);
        prj.App.SupprotModeToProMode(true, m: prj.App.Model.CsupUnitSearchModeViewModel);

        prj.App.SupprotModeToProMode(true);
    }
    #endregion

    /// <summary>
    /// Загрузка доступных конфигураций
    /// </summary>
    /// <param name="prj">Проект для интеграции</param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void LoadConfigAvailable(GTCreoProject prj, bool onlySelectables = false)
    {
        // Dispatcher.CurrentDispatcher belongs to the calling thread, so Invoke runs the body
        // synchronously on that thread.
        Dispatcher.CurrentDispatcher.Invoke(() =>
        {
            // Cleared before the project check, so the filtered list ends up empty when the
            // project is no longer available.
            SelectableConfigProViewModelAllFiltered.Clear();
            if (!Prj.TryGetTarget(out var p)) return;

            // Assigning a new collection through the setter raises PropertyChanged; the visible
            // choose keys are then appended to it.
            SelectableConfigProViewModelAll =
            [
                .. p.App.GetViewModel(GTConfigProType.SelectableAll)
            ];


            foreach (var copyItem in p.Model.SelectableChooseKeys.Where(x => x.IsVisible))
            {
                SelectableConfigProViewModelAll.Add(copyItem);
            }

            // An item is kept if any ';'-separated part of FileName has exactly one dot, or
            // contains the text of an enabled tag, ignoring case. For example, "a.b;x.y.z" is kept
            // because "a.b" splits into two parts. "layout.v1.pro" is kept only if an enabled tag
            // such as "v1" matches.
            foreach (var item in SelectableConfigProViewModelAll
                         .Where(x =>
                             x is not null && (
                                 Array.Exists(x.FileName.Split(';'), y => y.Split('.').Length == 2) ||
                                 p.TagList
                                     .Where(t => t.Enabled)
                                     .Any(s => Array.Exists(
                                         x.FileName.Split(';'),
                                         y => y.ToLower().Contains(s.Tag.ToLower()))))))
            {
                SelectableConfigProViewModelAllFiltered.Add(item);
            }

            // With onlySelectables set, only the selectable lists are refreshed and every
            // controller property keeps its previous value.
            if (onlySelectables) return;

            GlobalCsupViewModel = p.App.GetViewModel(GTConfigProType.GlobalSup);
            SearchModeCsupViewModel = p.App.GetViewModel(GTConfigProType.SearchmodeSup);
            // Unit scopes are fetched with GetUnitViewModel, while all other scopes use
            // GetViewModel.
            UnitSearchModeCsupViewModel = p.App.GetUnitViewModel(GTConfigProType.UnitSupSearchmode);
            PrjSearchModeCsupViewModel = p.App.GetViewModel(GTConfigProType.ProjectSearchmodeSup);

            PrjSearchModeCsupViewModel = p.App.GetViewModel(GTConfigProType.ProjectSearchmodeSup);
            ProjectCsupViewModel = p.App.GetViewModel(GTConfigProType.ProjectSup);

            GlobalCproViewModel = p.App.GetViewModel(GTConfigProType.Global);
            SearchModeCproViewModel = p.App.GetViewModel(GTConfigProType.Searchmode);
            PrjSearchModeCproViewModel = p.App.GetViewModel(GTConfigProType.ProjectSearchmode);
            ProjectCproViewModel = p.App.GetViewModel(GTConfigProType.Project);
            PrivateCproViewModel = p.App.GetViewModel(GTConfigProType.User);
            UnitCproViewModel = p.App.GetUnitViewModel(GTConfigProType.Unit);
            UnitSearchmodeCproViewModel = p.App.GetUnitViewModel(GTConfigProType.UnitSearchmode);
            UserFolderCproViewModel = p.App.GetViewModel(GTConfigProType.UserFolder);
            UserSearchmodeCproViewModel = p.App.GetViewModel(GTConfigProType.UserSearchmode);
            
        });
    }
    #endregion
}
