using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    /// <summary>
    /// Tooltip fuer ein CED Projekt
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCedProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region public properties
        /// <summary>
        /// ProjectName (TS_PROID)
        /// </summary>
        public GTAdminParameterToolTip ProjectName { get; set; }

        /// <summary>
        /// Release (TS_SYSID)
        /// </summary>
        public GTAdminParameterToolTip Release { get; set; }

        /// <summary>
        /// SolidPowerParts
        /// </summary>
        public GTAdminParameterToolTip SolidPowerParts { get; set; }

        /// <summary>
        /// Sortierposition in den CED Projekten der VM
        /// </summary>
        public GTAdminParameterToolTip SortPos { get; set; }

        /// <summary>
        /// Projekt im Step synchronisieren.
        /// </summary>
        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }

        /// <summary>
        /// TS_PROIN (CED_INST) CED-Startparameter (CED-Profil)
        /// </summary>
        public GTAdminParameterToolTip TsProDir { get; set; }

        /// <summary>
        /// TS_USEPDM Datenbankanmeldung von CED mit der PDM-Schnittstelle.<br/>
        /// N= Datenbankanmeldung unabhängig von der PDM-Schnittstelle
        /// Y = Datenbankanmeldung von CED mit der PDM-Schnittstelle.
        /// </summary>
        public GTAdminParameterToolTip UsePdm { get; set; }
        #endregion
    }
}
