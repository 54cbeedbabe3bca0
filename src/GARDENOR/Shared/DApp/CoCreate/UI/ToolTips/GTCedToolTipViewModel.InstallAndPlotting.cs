/*
 * Declares part of a tool-tip view model: settable properties of type GTAdminParameterToolTip,
 * grouped under an installation region and a plotting region. Each property carries three
 * attributes: a PostSharp Required contract, a translation key string and a numeric tooltip id.
 * The class has no logic here that reads these attributes, so the properties only hold whatever
 * values are assigned to them.
 */
using GARDENOR.Shared.Application;
using GARDENOR.Shared.Localization;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Contracts;
using PostSharp.Patterns.Model;
using System.CodeDom;
using System.Security.Policy;
using GARDENOR.Shared.ViewModel;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    public partial class GTCedToolTipViewModel: GTAbstractToolTipViewModel
    {
        #region public properties

        #region Installation Tab

        /// <summary>
        /// PostSharp's Required contract rejects a null assignment, so a setter throws instead of
        /// storing null. Until a value is first assigned, the auto-property getter still returns
        /// null.
        /// </summary>
        [Required]
        [PropertyTranslation(key_string: "GTAdmin_InstallDir")]
        [GTAdminParameterToolTip(tooltipId: 300100)]
        public GTAdminParameterToolTip InstallDir { get; set; }

        /// <summary>
        /// Every translation key in this part follows one rule: "GTAdmin_" followed by the property
        /// name, as with "GTAdmin_Lang" here. Keep that pairing when adding or renaming a property.
        /// </summary>
        [Required]
        [PropertyTranslation(key_string: "GTAdmin_Lang")]
        [GTAdminParameterToolTip(tooltipId: 300104)]
        public GTAdminParameterToolTip Lang { get; set; }


        [Required]
        [PropertyTranslation(key_string: "GTAdmin_LicenseServer")]
        [GTAdminParameterToolTip(tooltipId: 300105)]
        public GTAdminParameterToolTip LicenseServer { get; set; }

        [Required]
        [PropertyTranslation(key_string: "GTAdmin_ShowLics")]
        [GTAdminParameterToolTip(tooltipId: 300105)]
        public GTAdminParameterToolTip ShowLics { get; set; }

        #endregion

        #region Plotting Tab

        /// <summary>
        /// The plotting properties repeat the installation pattern, each with its own tooltip id.
        /// </summary>
        [Required]
        [PropertyTranslation(key_string: "GTAdmin_PlotFile")]
        [GTAdminParameterToolTip(tooltipId: 300108)]
        public GTAdminParameterToolTip PlotFile { get; set; }

        [Required]
        [PropertyTranslation(key_string: "GTAdmin_AllowInteraction")]
        [GTAdminParameterToolTip(tooltipId: 300300)]
        public GTAdminParameterToolTip AllowInteraction { get; set; }

        [Required]
        [PropertyTranslation(key_string: "GTAdmin_DelDefaultSettings")]
        [GTAdminParameterToolTip(tooltipId: 300302)]
        public GTAdminParameterToolTip DelDefaultSettings { get; set; }




        [Required]
        [PropertyTranslation(key_string: "GTAdmin_DelFiles")]
        [GTAdminParameterToolTip(tooltipId: 300304)]
        public GTAdminParameterToolTip DelFiles { get; set; }

        [Required]
        [PropertyTranslation(key_string: "GTAdmin_DelPlotdefs")]
        [GTAdminParameterToolTip(tooltipId: 300305)]
        public GTAdminParameterToolTip DelPlotdefs { get; set; }

        [Required]
        [PropertyTranslation(key_string: "GTAdmin_DelSolidPowerDir")]
        [GTAdminParameterToolTip(tooltipId: 300306)]
        public GTAdminParameterToolTip DelSolidPowerDir { get; set; }

        [Required]
        [PropertyTranslation(key_string: "GTAdmin_GetUsedBy")]
        [GTAdminParameterToolTip(tooltipId: 300307)]
        public GTAdminParameterToolTip GetUsedBy { get; set; }

        /// <summary>
        /// Like the properties above, this one stays null until assigned.
        /// </summary>
        [Required]
        [PropertyTranslation(key_string: "GTAdmin_HpglPlotten")]
        [GTAdminParameterToolTip(tooltipId: 300308)]
        public GTAdminParameterToolTip HpglPlotten { get; set; }
        #endregion
        #endregion
    }

}
