/*
 * Declares one part of the partial tooltip view model: twelve public GTAdminParameterToolTip
 * properties in the Postgre, Corp and IssueMaster groups, and eleven private ones. Nothing is
 * assigned here. The setters are private, so only code in the class's other partial parts can fill
 * them.
 */
using PostSharp.Patterns.Model;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCedProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region FieldMemberのセッター/ゲッター







        /// <summary>
        /// PostSharp's NotifyPropertyChangedIgnore stops the class-level NotifyPropertyChanged
        /// aspect from raising change notifications for this property. Every public tooltip below
        /// also carries it, so replacing one after binding will not refresh views that already read
        /// it.
        /// </summary>
        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip PostgreServer { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip PostgreHost { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip PostgrePort { get; private set; }

        /// <summary>
        /// The Corp group has DSN, database name, user and password entries, where the Postgre
        /// group above has server, host and port.
        /// </summary>
        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip CorpDSN { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip CorpDBName { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip CorpDBUser { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip CorpDBPass { get; private set; }

        /// <summary>
        /// The IssueMaster group repeats the Corp group's four entries and adds a Type entry.
        /// </summary>
        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip IssueMasterType { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip IssueMasterDSN { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip IssueMasterDBName { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip IssueMasterDBUser { get; private set; }

        [NotifyPropertyChangedIgnore]
        public GTAdminParameterToolTip IssueMasterDBPass { get; private set; }

        /// <summary>
        /// Unlike the public properties, these private tooltips have no ignore attribute and are
        /// reachable only from inside the class.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip14 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip22 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip32 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip42 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip52 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip62 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip72 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip82 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip92 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip102 { get; set; }

        private GTAdminParameterToolTip ParameterToolTip112 { get; set; }

        #endregion
    }
}
