/*
 * Adds eight publicly settable GTAdminParameterToolTip auto-properties to the partial
 * GTCedProjectToolTipViewModel, with no logic or shared state between them.
 */
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    public partial class GTCedProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// Nothing here initializes these properties, so each stays null until a caller assigns it,
        /// and any code reading one must handle the unset case.
        /// </summary>
        public GTAdminParameterToolTip parameterToolTip6 { get; set; }
        public GTAdminParameterToolTip parameterToolTip72 { get; set; }
        public GTAdminParameterToolTip parameterToolTip82 { get; set; }
        public GTAdminParameterToolTip parameterToolTip92 { get; set; }
        public GTAdminParameterToolTip parameterToolTip102 { get; set; }
        public GTAdminParameterToolTip parameterToolTip4 { get; set; }
        public GTAdminParameterToolTip parameterToolTip5 { get; set; }
        public GTAdminParameterToolTip parameterToolTip112 { get; set; }
    }
}
