/*
 * Holds part of the tooltip view model: one settable property per admin parameter, each carrying a
 * GTAdminParameterToolTip. The PostSharp NotifyPropertyChanged aspect on the class raises change
 * notification whenever one of these auto-properties is assigned, so a bound view refreshes
 * without hand-written setters. Nothing in this part fills the properties, so each holds null
 * until it is assigned.
 */
using GARDENOR.Clients;
using GARDENOR.Modules.CreoNG.Models;
using GARDENOR.Shared.Framework;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        private GTAdminParameterToolTip parameterToolTip152;

        public GTAdminParameterToolTip ElrotraOnlyProjectKey { get; set; }
        public GTAdminParameterToolTip ElrotraSyncProeKeys { get; set; }
        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }
        public GTAdminParameterToolTip ShowLics { get; set; }
        public GTAdminParameterToolTip Sutdata { get; set; }
        public GTAdminParameterToolTip ElrotraDupGroup { get; set; }
        public GTAdminParameterToolTip UserConfigDir { get; set; }
        public GTAdminParameterToolTip UserConfigPro { get; set; }
        public GTAdminParameterToolTip UserConfigUi { get; set; }
        public GTAdminParameterToolTip TimeoutFlexNetServer { get; set; }
        public GTAdminParameterToolTip TrailDir { get; set; }
        public GTAdminParameterToolTip UiFileLocation { get; set; }
        public GTAdminParameterToolTip Lang { get; set; }
        public GTAdminParameterToolTip MaxBorrowDuration { get; set; }
        public GTAdminParameterToolTip PlotConfigDir { get; set; }
        public GTAdminParameterToolTip EnableStopBatches { get; set; }

        /// <summary>
        /// The remaining properties follow the same pattern. Adding another one needs no
        /// notification code, because the class-level aspect also covers new auto-properties.
        /// </summary>
        public GTAdminParameterToolTip GetLicExtensions { get; set; }

        public GTAdminParameterToolTip GetUsedBy { get; set; }

        public GTAdminParameterToolTip CalcLicExtensions { get; set; }

        public GTAdminParameterToolTip DelConfigVal { get; set; }
    }
}
