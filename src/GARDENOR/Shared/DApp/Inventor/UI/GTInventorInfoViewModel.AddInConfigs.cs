/*
 * Holds the add-in configuration state of the Inventor info view model: config view models keyed
 * by string, separate snapshot and backup add-in collections, header, footer, left and pending
 * configs, a warnings switch that starts at Yes, and the Inventor version.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using PostSharp.Patterns.Model;
using System.Windows;
using System.Windows.Interop;
using NLog;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.ViewModel;
using GARDENOR.Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using App_Inventor.DApp.Inventor.Enums;

namespace GARDENOR.Shared.DApp.Inventor.UI;

/// <summary>
///  Implementation of the view model for inventor info tab.
/// </summary>
public partial class GTInventorInfoViewModel : GTGenericInfoViewModel
{
	public GTObservableConcurrentDictionary<string,GTGenericConfigViewModel> addInConfigs =
		new GTObservableConcurrentDictionary<string, GTGenericConfigViewModel>();
	/// <summary>
	/// Snapshot and backup start as two separate empty collections, so adding to one does not
	/// change the other.
	/// </summary>
	public ObservableCollection<GTAddOnViewModel> addInsSnapshot { get; set; } = new();
	public ObservableCollection<GTAddOnViewModel> addInsBackup { get; set; } = new();

	public GTYesNo warningsEnabled { get; set; } = GTYesNo.Yes;
	public GTGenericConfigViewModel headerConfig
	{
		get;
		set;
	}
	public GTGenericConfigViewModel footerConfig
	{
		get;
		set;
	}
	public GTGenericConfigViewModel leftConfig
	{
		get;
		set;
	}
	public GTGenericConfigViewModel pendingAddInConfig
	{
		get;
		set;
	}
	public GTInventorVersion inventorVersion
	{
		get; set;
	}
}
