using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    public partial class GTCedProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// Each entry is a plain auto-property whose setter raises no change notification itself,
        /// so a view bound to it picks up a replaced instance only if something else signals the
        /// change.
        /// </summary>
        public GTAdminParameterToolTip ProjectDir { get; set; }
        public GTAdminParameterToolTip ProjectImage { get; set; }
        public GTAdminParameterToolTip IsHidden { get; set; }
        public GTAdminParameterToolTip IsLocked { get; set; }
        /// <summary>
        /// The numbered entries keep their names as they stand. Renaming any entry here would break
        /// any binding or lookup that refers to it by name.
        /// </summary>
        public GTAdminParameterToolTip parameterToolTip6 { get; set; }
        public GTAdminParameterToolTip parameterToolTip72 { get; set; }
        public GTAdminParameterToolTip parameterToolTip82 { get; set; }
        public GTAdminParameterToolTip parameterToolTip92 { get; set; }
        public GTAdminParameterToolTip parameterToolTip102 { get; set; }
        public GTAdminParameterToolTip parameterToolTip4 { get; set; }
        public GTAdminParameterToolTip parameterToolTip5 { get; set; }
        public GTAdminParameterToolTip UseTsPro { get; set; }
        public GTAdminParameterToolTip WgmHome { get; set; }
        public GTAdminParameterToolTip UseProjectGroups { get; set; }
        public GTAdminParameterToolTip UserDir { get; set; }
        public GTAdminParameterToolTip WmdtProfile { get; set; }
        public GTAdminParameterToolTip WorkDir { get; set; }
        public GTAdminParameterToolTip WmdtDir { get; set; }
        public GTAdminParameterToolTip WmdtDirCustom { get; set; }
        public GTAdminParameterToolTip parameterToolTip112 { get; set; }
        public GTAdminParameterToolTip SiteDir { get; set; }
        public GTAdminParameterToolTip SolidPowerParts { get; set; }
    }
}
