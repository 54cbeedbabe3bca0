/*
 * Holds ten settable GTAdminParameterToolTip properties on one part of the partial tool-tip view
 * model; the PostSharp NotifyPropertyChanged aspect on the class supplies the change notifications
 * that these plain auto-properties do not raise themselves.
 */
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCedProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region GTAdminParameterToolTip Properties

        /// <summary>
        /// None of these properties has an initializer, so each stays null until a caller assigns
        /// it.
        /// </summary>
        public GTAdminParameterToolTip TsProDir { get; set; }
        public GTAdminParameterToolTip UsePdm { get; set; }

        public GTAdminParameterToolTip UseProjectGroups { get; set; }
        public GTAdminParameterToolTip UserDir { get; set; }
        public GTAdminParameterToolTip UseTsPro { get; set; }
        public GTAdminParameterToolTip WgmHome { get; set; }
        public GTAdminParameterToolTip WmdtDir { get; set; }
        public GTAdminParameterToolTip WmdtDirCustom { get; set; }
        public GTAdminParameterToolTip WmdtProfile { get; set; }
        public GTAdminParameterToolTip WorkDir { get; set; }

        #endregion GTAdminParameterToolTip Properties
    }
}
