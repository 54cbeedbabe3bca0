/*
 * Declares a tooltip view model that derives from GTAbstractToolTipViewModel, keeps one private
 * project data object, and exposes one GTAdminParameterToolTip property per project setting,
 * covering directories, flags, naming and ordering. The class is partial, and every property is a
 * plain settable auto-property, so each holds null until a caller assigns it.
 */
namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    using GARDENOR.ViewModel;
    using GARDENOR.Shared.ViewModel;

    using global::Shared.DB.Model;

    public partial class GTCedProjectToolTipViewModel
        : GTAbstractToolTipViewModel
    {
        #region Fields

        /// <summary>
        /// Starts null; being private, it can be read or replaced only from within the class.
        /// </summary>
        private GTTblCedProjectDTO _project;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Each property below has its own backing field and no validation, so any value, including
        /// null, is accepted as assigned.
        /// </summary>
        public GTAdminParameterToolTip Comment { get; set; }
        
        public GTAdminParameterToolTip CorpDir { get; set; }
        
        public GTAdminParameterToolTip DisplayName { get; set; }
        
        public GTAdminParameterToolTip InstallDir { get; set; }
        
        public GTAdminParameterToolTip IsHidden { get; set; }
        
        public GTAdminParameterToolTip IsLocked { get; set; }
        
        public GTAdminParameterToolTip ProjectDir { get; set; }
        
        public GTAdminParameterToolTip ProjectImage { get; set; }
        
        public GTAdminParameterToolTip ProjectName { get; set; }
        
        public GTAdminParameterToolTip Release { get; set; }
        
        public GTAdminParameterToolTip SiteDir { get; set; }
        
        public GTAdminParameterToolTip SolidPowerParts { get; set; }
        
        public GTAdminParameterToolTip SortPos { get; set; }
        
        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }
        
        public GTAdminParameterToolTip TsProDir { get; set; }
        
        public GTAdminParameterToolTip UsePdm { get; set; }
        
        public GTAdminParameterToolTip UseProjectGroups { get; set; }
        
        public GTAdminParameterToolTip UserDir { get; set; }
        
        public GTAdminParameterToolTip UseTsPro { get; set; }
        
        public GTAdminParameterToolTip WgmHome { get; set; }
        
        public GTAdminParameterToolTip WmdtDir { get; set; }
        
        /// <summary>
        /// Stored independently of WmdtDir; assigning one leaves the other unchanged.
        /// </summary>
        public GTAdminParameterToolTip WmdtDirCustom { get; set; }

        public GTAdminParameterToolTip WmdtProfile { get; set; }

        #endregion Properties
    }
}
