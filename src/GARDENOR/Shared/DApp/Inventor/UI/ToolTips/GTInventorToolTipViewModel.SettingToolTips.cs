/*
 * Exposes one GTAdminParameterToolTip per setting as a settable property of the Inventor tool tip
 * view model. PostSharp's NotifyPropertyChanged aspect adds change notification to these setters,
 * so views bound to them refresh when a tool tip object is replaced. This part of the partial
 * class declares properties only.
 */
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.Inventor.UI.ToolTips
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTInventorToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region Properties

        /// <summary>
        /// Each property below is a plain auto-property with no initializer; this part never
        /// assigns them, so their values come from whatever code sets them.
        /// </summary>
        public GTAdminParameterToolTip AddInLocation { get; set; }
        public GTAdminParameterToolTip CanSelectMode { get; set; }
        public GTAdminParameterToolTip ConfigLocation { get; set; }
        public GTAdminParameterToolTip ConfigPath { get; set; }
        public GTAdminParameterToolTip CopyAddIns { get; set; }
        public GTAdminParameterToolTip CopyApplConfig { get; set; }
        public GTAdminParameterToolTip CopyCustomFile { get; set; }
        public GTAdminParameterToolTip Data { get; set; }
        public GTAdminParameterToolTip DefaultLicBorrowDuration { get; set; }
        public GTAdminParameterToolTip DelAddInsDependent { get; set; }
        public GTAdminParameterToolTip DelAddInsIndependent { get; set; }
        public GTAdminParameterToolTip DelApplConfig { get; set; }
        public GTAdminParameterToolTip DelCustomFile { get; set; }
        public GTAdminParameterToolTip EnableStopBatches { get; set; }

        #endregion

    }
}
