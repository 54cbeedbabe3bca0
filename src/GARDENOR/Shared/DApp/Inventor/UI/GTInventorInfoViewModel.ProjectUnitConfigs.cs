namespace GARDENOR.Shared.DApp.Inventor.UI
{
	using GARDENOR.Shared.DApp.Generic.ViewModel;
	using GARDENOR.Shared.DApp.ViewModel;
	using GARDENOR.ViewModel;
	using PostSharp.Patterns.Collections;
	using PostSharp.Patterns.Model;
	using System;
	using System.Collections.Concurrent;
	using System.Collections.ObjectModel;
	using IO = System.IO;

	/// <summary>
	/// Extension of GTGenericInfoViewModel.
	/// </summary>

	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public partial class GTInventorInfoViewModel : GTGenericInfoViewModel
	{
		/// <summary>
		/// Contains the GTGenericConfigViewModel related to project (prj) specific PDM ui_partialview.xml file.
		/// Example: C:\Vault\Content\Development\SBT-150\22-424190\Inventor\Mountain_Ski_Boot_2_WIP\WorkingFolder\Vault.Workspace\Templates\Design\PDM\ui_attributesView_SBT.xml
		/// Default: ui_attributesView_SBT.xml
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public GTGenericConfigViewModel PrjPdmUiXmlViewModel { get; private set; }

		/// <summary>
		/// Contains the GTGenericConfigViewModel related to project (prj) specific PDM ui_ViewDefinition.xml file.
		/// Example: C:\Vault\Content\Development\SBT-150\22-424190\Inventor\Mountain_Ski_Boot_2_WIP\WorkingFolder\Vault.Workspace\Templates\Design\PDM\ui_ViewDefinition_SBT.xml
		/// Default: ui_ViewDefinition_SBT.xml
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public GTGenericConfigViewModel PrjPdmXmlViewModel { get; private set; }

		/// <summary>
		/// Contains the name of current project directory.
		/// Example: 22-424190
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public string ProjectDir { get; set; }

		/// <summary>
		/// Contains the GTGenericConfigViewModel related to project specific ui_partialview.xml file.
		/// Example: C:\Vault\Content\Development\SBT-120\23-424190\Inventor\Test_workshop\WorkingFolder\Vault.Workspace\Defaults\ui_partialview_4.xml
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public GTGenericConfigViewModel ProjectUiXmlViewModel { get; private set; }

		/// <summary>
		/// Contains the GTGenericConfigViewModel related to project specific ui_settings.xml file.
		/// Example: C:\Vault\Content\Development\SBT-120\23-424190\Inventor\Test_workshop\WorkingFolder\Vault.Workspace\Templates\Design\Environment\ui_settings.xml
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public GTGenericConfigViewModel ProjectXmlViewModel { get; private set; }

		/// <summary>
		/// Contains the JalleMexOptionsInfo's related to project options, which matched filtering, split into pages.
		/// Example: 150\23_421698 and so on
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public ObservableCollection<ObservableCollection<JalleMexOptionsInfo>> SelectableConfigProsPaged { get; private set; }

		/// <summary>
		/// Contains the JalleMexOptionsInfo's related to all project options.
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAll { get; set; }

		/// <summary>
		/// Contains the JalleMexOptionsInfo's related to all project options, which matched filtering.
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public ObservableCollection<JalleMexOptionsInfo> SelectableConfigProViewModelAllFiltered { get; private set; }

		/// <summary>
		/// Contains the GTGenericConfigViewModel' related to part (unit) specific PDM ui_partialview.xml file.
		/// Key contains part (unit) (*.ipt) file name.
		/// File example: C:\Vault\Content\Development\SBT-150\22-424190\Inventor\Mountain_Ski_Boot_2_WIP\WorkingFolder\Vault.Workspace\Templates\Design\PDM\ui_attributesView_SBT_NL345_Whole.xml
		/// Key example: SBT_NL345_Whole
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitPdmUiXmlViewModel { get; private set; }

		/// <summary>
		/// Contains the GTGenericConfigViewModel's related to part (unit) specific PDM ui_ViewDefinition.xml file.
		/// Key contains part (unit) (*.ipt) file name.
		/// File example: C:\Vault\Content\Development\SBT-150\22-424190\Inventor\Mountain_Ski_Boot_2_WIP\WorkingFolder\Vault.Workspace\Templates\Design\PDM\ui_ViewDefinition_SBT_NL345_Whole.xml
		/// Key example: SBT_NL345_Whole
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitPdmXmlViewModel { get; private set; }

		/// <summary>
		/// Contains the GTGenericConfigViewModel's related to part (unit) specific ui_partialview.xml file.
		/// Key contains part (unit) (*.ipt) file name.
		/// File example: C:\Vault\Content\Development\SBT-120\23-424190\Inventor\Test_workshop\WorkingFolder\Vault.Workspace\Defaults\ui_partialview.xml
		/// Key example: SBT_NL345_Whole
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitUiXmlViewModel { get; private set; }

		/// <summary>
		/// Contains the GTGenericConfigViewModel's related to part (unit) specific ui_settings.xml file.
		/// Key contains part (unit) (*.ipt) file name.
		/// File example: C:\Vault\Content\Development\SBT-120\23-424190\Inventor\Test_workshop\WorkingFolder\Vault.Workspace\Defaults\ui_settings.xml
		/// Key example: SBT_NL345_Whole
		/// </summary>
		[Reflect(Kind = ReflectKind.Method)]
		public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> UnitXmlViewModel { get; private set; }

		/// <summary>
		/// Contains the List of GTAddOnViewModel.
		/// </summary>
		[Reflect(Kind = ReflectKind.Method, FilterLibraryType = GARDENOR.Shared.DApp.GTSharedInfo.LibraryTypeInventor)]
		public ObservableCollection<GTAddOnViewModel> SelectableAddOnViewModel { get; set; } = new ObservableCollection<GTAddOnViewModel>();
	}
}
