/*
 * Holds one GTAdminParameterToolTip for each administration setting that this tooltip view model,
 * derived from GTAbstractToolTipViewModel, exposes; this part of the partial class declares 23 of
 * them. PostSharp's NotifyPropertyChanged aspect weaves change notification into these
 * auto-properties. ExcludeExplicitProperties only leaves out explicitly implemented interface
 * properties, so it leaves out none of these. The constructor shown assigns nothing, so any values
 * must come from other code.
 */
using GARDENOR.ViewModel;

using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
	[NotifyPropertyChanged(ExcludeExplicitProperties=true)]
	public partial class GTCedToolTipViewModel : GARDENOR.Shared.ViewModel.GTAbstractToolTipViewModel
	{
		/// <summary>
		/// Each property is a plain get/set auto-property. Through the aspect, assigning a
		/// different tooltip object raises PropertyChanged with the property's name, so bound views
		/// pick up the new object.
		/// </summary>
		public GARDENOR.ViewModel.GTAdminParameterToolTip AllowInteraction { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip DelDefaultSettings { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip DelFiles { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip DelPlotdefs { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip DelSolidPowerDir { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip GetUsedBy { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip HpglPlotten { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip InstallDir { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip Lang { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip LicenseServer { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip PlotFile { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip ShowLics { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip SolidPowerParts { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip StoreLayoutFile { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip TimeoutLicenseServer { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip TsProDir { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip UsePdm { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip UserDir { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip UseTsPro { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip WgmHome { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip WmdtDir { get; set; }

		public GARDENOR.ViewModel.GTAdminParameterToolTip WmdtDirCustom { get; set; }

		/// <summary>
		/// Every tooltip is made by the base class, empty until GenerateTooltip fills it.
		/// </summary>
		public GTCedToolTipViewModel()
		{
		}
	}
}
