/*
 * Presents one Creo project's settings and state as bindable view-model properties. The project is
 * held only through a weak reference, so any code that needs it must call TryGetTarget and handle
 * a collected project. Most properties are thin wrappers: getters return a private field or an
 * inherited property, and setters hand the value to helper setter methods. ErrorMsg, HasErrors,
 * HasWarnings, IsBorrowed and Lang store their own fields and raise change notifications
 * themselves. Setting Lang to a value that differs from the language the project was loaded with
 * also records a per-project user customization.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Api.Enums.ELROTRA;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using Shared;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.Creo.UI;

[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable
{
    /// <summary>
    /// Backing field for ErrorMsg. When it is null or empty, the getter returns _warningMsg
    /// instead, so one bound text shows either message.
    /// </summary>
    private string? _errorMsg;

    private bool _hasErrors;

    private bool _hasWarnings;

    private bool _isBorrowed;

    private GTCreoLangId _lang;

    private int _selectedIndex;

    private GTPsfKeyUsageDto? _selectedStartKey;

    private string? _userUi;

    private string? _warningMsg;

    string? pendingStartKey;

    GTYesNo creoYesNoSetting;

    string? creoDataDirText;

    string? creoAltPathText;

    string? creoDirText;

    string? creoInfoText;

    bool creoFlagEnabled;

    List<string>? creoSupportedFeatures;

    GTGenericConfigViewModel cproConfigViewModel;

    GTGenericConfigViewModel csupConfigViewModel;

    bool creoLangFlag;

    string? code;

    ObservableCollection<GTCreoLangId> installedLangList;

    GTYesNo enabled;

    bool isActive;

    GTLicenseContextViewModel licenseContext;

    string? licServersText;

    string? nameText;

    string? origLangText;

    string? origProeStartKeyText;

    GTGenericConfigViewModel primaryConfig;

    /// <summary>
    /// A weak reference lets the project be garbage-collected while this view model still exists.
    /// Every reader must therefore expect TryGetTarget to fail.
    /// </summary>
    WeakReference<GTCreoProject> projectReference;

    GTGenericConfigViewModel globalCproConfig;

    GTGenericConfigViewModel globalCsupConfig;

    GTGenericConfigViewModel exportConfig;

    GTGenericConfigViewModel altCproConfig;

    string? comment;

    string? creoStartKeyText;

    GTGenericConfigViewModel altCsupConfig;

    GTGenericConfigViewModel colorConfig;

    ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>? optionGroups;

    ObservableCollection<JalleMexOptionsInfo>? primaryOptions;

    ObservableCollection<JalleMexOptionsInfo>? availableOptions;

    string? dataDirText;

    List<string>? borrowedFeatures;

    int revision;

    string? dirText;

    ObservableCollection<GTPsfKeyUsageDto>? keyUsages;

    ObservableCollection<GTAddOnViewModel>? addOnViewModels;

    ObservableCollection<GTAddOnViewModel>? licensedAddOns;

    JalleMexOptionsInfo? projectOptions;

    ObservableCollection<GTAddOnViewModel>? pendingAddOns;

    ObservableCollection<GTAddOnViewModel>? extraAddOns;

    GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>? cproConfigMap;

    GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>? csupConfigMap;

    GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>? privateCproConfigMap;

    GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>? genericConfigs;

    GTGenericConfigViewModel? defaultConfig;

    GTGenericConfigViewModel? activeConfig;

    string? infoTitle;

    string? infoSubtitle;

    string? infoPath;

    string? infoVersion;

    string? infoOwner;

    string? infoStatus;

    string? infoNote;

    /// <summary>
    /// The info view model of one Creo project. The project is held weakly; wtUrl is the Windchill
    /// server URL of the project, origLang the language id the project was loaded with (Lang stores
    /// a customization only when it differs) and addOnNames the toolkit list shared with the app's
    /// view model handler.
    /// </summary>
    public GTCreoInfoViewModel(GTCreoProject prj, string? wtUrl, string? origLang, ObservableCollection<GTAddOnViewModel> addOnNames)
    {
        // Wrapping the project weakly means this view model does not keep it alive. The
        // constructor itself still dereferences prj directly below, so prj must not be null here.
        projectReference = new WeakReference<GTCreoProject>(prj);
        origLangText = origLang;
        Windchill = wtUrl;
        TkNames = addOnNames;
        TkTextNames = new ObservableCollection<GTAddOnViewModel>();
        TkAltPathNames = new ObservableCollection<GTAddOnViewModel>();
        TkAppDataNames = new ObservableCollection<GTAddOnViewModel>();
        SelectableConfigProViewModelAllFiltered = new ObservableCollection<JalleMexOptionsInfo>();
        // A null PsfKeyList becomes an empty list, so StartKeyList always starts as a non-null
        // collection.
        StartKeyList = new ObservableCollection<GTPsfKeyUsageDto>(prj.PsfKeyList ?? new List<GTPsfKeyUsageDto>());
        // A null result from GetLangToShow falls back to an empty list, so InstalledLang never
        // starts out null.
        installedLangList = new ObservableCollection<GTCreoLangId>(prj.GetLangToShow() ?? new List<GTCreoLangId>());
        // The license context is built from the strong prj argument while it is still guaranteed
        // to be reachable.
        licenseContext = new GTLicenseContextViewModel(prj);
    }

    public string? CompleteStartkey
    {
        get => pendingStartKey;
        set => SetStoredText1(value);
    }

    public GTYesNo CreoIsSelectable
    {
        get => YesNoOption;
        set => YesNoOption = value;
    }

    public string? CurrentStartKey
    {
        get => creoDataDirText;
        set => SetStoredText2(value);
    }

    public string? DataDir
    {
        get => creoAltPathText;
        set => SetStoredText3(value);
    }

    public string? Dir
    {
        get => creoDirText;
        set => SetStoredText4(value);
    }

    public string? AltPath
    {
        get => creoInfoText;
        set => SetStoredText5(value);
    }

    public bool ShowAltPath
    {
        get => IsSelected;
        set => IsSelected = value;
    }

    public string? ErrorMsg
    {
        // The error text takes priority and the warning is the fallback. For example, if _errorMsg
        // is empty and _warningMsg is "disk low", bindings show "disk low".
        get => global::Shared.Extensions.GTExtensions.IsEmpty(_errorMsg) ? _warningMsg : _errorMsg;
        set
        {
            SetProperty(ref _errorMsg, value, "ErrorMsg");
            // Raises ErrorMsg explicitly after SetProperty. Because the getter merges two fields,
            // listeners re-read whichever message is current.
            OnPropertyChanged("ErrorMsg");
        }
    }

    public List<string>? Features
    {
        get => creoSupportedFeatures;
        set => SetTags(value);
    }

    public GTGenericConfigViewModel GlobalCproViewModel
    {
        get => cproConfigViewModel;
        private set => SetPrimaryConfig(value);
    }

    public GTGenericConfigViewModel GlobalCsupViewModel
    {
        get => csupConfigViewModel;
        private set => SetSecondaryConfig(value);
    }

    public bool HasErrors
    {
        get => _hasErrors;
        set
        {
            SetProperty(ref _hasErrors, value, "HasErrors");
            OnPropertyChanged("HasErrors");
            // The show-error state is recomputed after every HasErrors change, and the same
            // happens in HasWarnings, so the state follows both flags.
            CalcShowErrorFlag();
        }
    }

    public bool HasShowErrorFlag
    {
        // This flag is stored in the inherited IsBusy property rather than in a field of its own.
        get => IsBusy;
        set => IsBusy = value;
    }

    public bool HasWarnings
    {
        get => _hasWarnings;
        set
        {
            SetProperty(ref _hasWarnings, value, "HasWarnings");
            OnPropertyChanged("HasWarnings");
            CalcShowErrorFlag();
        }
    }

    public string? Information
    {
        get => code;
        set => SetCode(value);
    }

    public ObservableCollection<GTCreoLangId> InstalledLang
    {
        get => installedLangList;
        set => SetLanguageIds(value);
    }

    public bool IsBorrowed
    {
        get => _isBorrowed;
        set
        {
            SetProperty(ref _isBorrowed, value, "IsBorrowed");
            OnPropertyChanged("IsBorrowed");
        }
    }

    public GTCreoLangId Lang
    {
        get => _lang;
        set
        {
            SetProperty(ref _lang, value, "Lang");
            OnPropertyChanged("Lang");
            // Once the project has been collected, project is null. The new _lang is still kept,
            // but no customization is written.
            Prj.TryGetTarget(out var project);
            // Compares the enum's integer value, as decimal text, against OrigLang, ignoring case.
            // For example, a value of 3 with OrigLang "3" stores nothing. If OrigLang is null,
            // every value differs and is stored.
            if (project != null && !string.Equals(((int)value).ToString(), OrigLang, StringComparison.OrdinalIgnoreCase))
            {
                // Saves the chosen language under the key "txtLANGID" for this project's Id, so it
                // is kept apart from other projects' settings.
                GTGlobals.UserCustomization.AddUserCustomization(project.Id, "txtLANGID", ((int)value).ToString());
            }
        }
    }

    public GTYesNo LangIsSelectable
    {
        get => Enabled;
        // This property is stored in the inherited Enabled property, and only this class can set
        // it.
        private set => Enabled = value;
    }

    public bool LicCalc
    {
        get => IsActive;
        // LicCalc reads and writes the inherited IsActive property.
        set => IsActive = value;
    }

    public GTLicenseContextViewModel LicenseViewModel
    {
        get => licenseContext;
        set => SetLicenseContext(value);
    }

    public string? LicServers
    {
        get => licServersText;
        private set => SetCaption(value);
    }

    public string? Name
    {
        get => nameText;
        set => SetFooter(value);
    }

    /// <summary>
    /// Read-only, and set only by the constructor. It is the baseline that Lang compares against
    /// before storing a customization.
    /// </summary>
    public string? OrigLang => origLangText;

    public string? OrigProeStartKey
    {
        get => origProeStartKeyText;
        set => SetLabel(value);
    }

    public GTGenericConfigViewModel PrivateCproViewModel
    {
        get => primaryConfig;
        private set => SetExportConfig(value);
    }

    /// <summary>
    /// Exposes the weak reference itself rather than the project, so callers must use TryGetTarget
    /// and handle a null target.
    /// </summary>
    public WeakReference<GTCreoProject> Prj => projectReference;
}
