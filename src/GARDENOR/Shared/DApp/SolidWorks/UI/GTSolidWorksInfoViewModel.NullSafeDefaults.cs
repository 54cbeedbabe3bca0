/*
 * Gives the view model's installation and configuration properties non-null starting values, so
 * callers and bindings can read them before anything is loaded. Properties with private setters
 * turn an assigned null into a new empty instance, so they stay non-null after later assignments.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using GARDENOR.Shared.DApp.ViewModel;

namespace GARDENOR.Shared.DApp.SolidWorks.UI;

/// <summary>
/// View model for solid works properties
/// </summary>
public partial class GTSolidWorksInfoViewModel : GARDENOR.Shared.DApp.Generic.ViewModel.GTGenericInfoViewModel, IDisposable
{
    #region Installation
    /// <summary>
    /// Starts empty rather than null, but the public setter does not guard against a later null.
    /// </summary>
    public string InstallDir {get; set;} = string.Empty;
    public string ProjectDir {get; set;} = string.Empty;
    /// <summary>
    /// A collection of collections that starts empty; only code in this class can replace the outer
    /// one.
    /// </summary>
    public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> SelectableConfigProsPaged {get; private set; } = new ObservableCollection<ObservableCollection<JalleMexOptionsInfo>>();

    public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAll {get; set; } = new ObservableCollection<JalleMexOptionsInfo>();

    public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAllFiltered
    {
        get;
        private set
        {
            // A null assignment becomes a fresh empty collection, so readers never get null; field
            // is the property's own backing storage.
            value ??= new ObservableCollection<JalleMexOptionsInfo>();
            field = value;
        }
    } = new ObservableCollection<JalleMexOptionsInfo>();

    public GTGenericConfigViewModel ProjectSldregViewModel { get; private set{value??=new GTGenericConfigViewModel();field=value;}} = new GTGenericConfigViewModel();

    public GTGenericConfigViewModel UserFolderSldregViewModel { get; private set{value??=new GTGenericConfigViewModel();field=value;}} = new GTGenericConfigViewModel();

    public GTGenericConfigViewModel UserPdmSldregViewModel { get; private set{value??=new GTGenericConfigViewModel();field=value;}} = new GTGenericConfigViewModel();

    /// <summary>
    /// Uses the same null-to-new pattern as the view models above, so a null assignment leaves an
    /// empty string-keyed dictionary.
    /// </summary>
    public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitPdmSldregViewModel { get; private set{value??=new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();field=value;}} = new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();

    public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitSldregViewModel { get; private set{value??=new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();field=value;}} = new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();
    #endregion
    
    #region Properties
    public string DefaultConfigDestination {get; set;} = string.Empty;
    #endregion
}
