/*
 * Gathers admin-parameter tooltips for a set of configuration settings into one tooltip view
 * model, giving each setting its own settable property; the PostSharp attribute on the class
 * supplies the change notification.
 */
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    /// <summary>
    /// PostSharp weaves property-change notification into this class, so replacing any tooltip
    /// below can refresh bound views.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTCedToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region Public Properties

        /// <summary>
        /// None of these properties has an initializer, so each reads as null until something
        /// assigns a tooltip.
        /// </summary>
        public GTAdminParameterToolTip WritePlotdefs { get; set; }
        public GTAdminParameterToolTip WgmHome { get; set; }
        public GTAdminParameterToolTip WorkDir { get; set; }
        public GTAdminParameterToolTip WmdtDir { get; set; }
        public GTAdminParameterToolTip WmdtDirCustom { get; set; }
        public GTAdminParameterToolTip WmdtProfile { get; set; }
        public GTAdminParameterToolTip UseTsPro { get; set; }
        public GTAdminParameterToolTip UserDir { get; set; }
        public GTAdminParameterToolTip UsePdm { get; set; }
        public GTAdminParameterToolTip TsProDir { get; set; }
        public GTAdminParameterToolTip TimeoutLicenseServer { get; set; }
        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }
        public GTAdminParameterToolTip StoreLayoutFile { get; set; }
        public GTAdminParameterToolTip SolidPowerParts { get; set; }

        #endregion Public Properties
    }
}
