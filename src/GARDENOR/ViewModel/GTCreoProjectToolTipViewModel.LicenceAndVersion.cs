/*
 * Holds one GTAdminParameterToolTip per project licence and version parameter, plus two view
 * models, as plain auto-properties; PostSharp's NotifyPropertyChanged weaves change notification
 * into them, so views bound to this tooltip refresh when a property is reassigned.
 */
using GARDENOR.BusinessLayer;
using GARDENOR.BusinessLayer.Manager;
using GARDENOR.View;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public partial class GTCreoProjectToolTipViewModel : Shared.ViewModel.GTAbstractToolTipViewModel
    {
        /// <summary>
        /// No property validates or copies its value, so callers own the assigned instances.
        /// </summary>
        public GTParameterTemplateViewModel PTVM { get; set; }
        public GTAdminParameterToolTip DisplayName { get; set; }
        public GTAdminParameterToolTip ProeDir { get; set; }
        public GTAdminParameterToolTip ProeStdKey { get; set; }
        public GTAdminParameterToolTip Lang { get; set; }
        public GTAdminParameterToolTip LicServer { get; set; }
        public GTAdminParameterToolTip LicServerBehavior { get; set; }
        public GTAdminParameterToolTip MaxBorrowDuration { get; set; }
        public GTAdminParameterToolTip IsLocked { get; set; }
        public GTAdminParameterToolTip IsHidden { get; set; }
        public GTAdminParameterToolTip MinVersion { get; set; }
        public GTAdminParameterToolTip MaxVersion { get; set; }
        public GTAdminParameterToolTip ExternStartCmd { get; set; }
        public GTAdminParameterToolTip ExternStartCmdArgs { get; set; }
        /// <summary>
        /// Unlike the parameter tooltips, this holds a software view model.
        /// </summary>
        public GTSoftwareViewModel SVM { get; set; }       
    }
}
