/*
 * Holds the tooltip set for one project, with a separate GTAdminParameterToolTip object for each
 * named project parameter. Every property is a public read/write automatic property. The
 * class-level PostSharp aspect raises PropertyChanged when any of them is assigned, so WPF
 * bindings refresh when a tooltip object is replaced.
 */
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using System.ComponentModel;
using System.Windows;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCreoProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// This field is private, so views bind to the tooltip properties below rather than to the
        /// project DTO itself.
        /// </summary>
        private GTCreoProjectDto _project;

        /// <summary>
        /// The properties are in case-insensitive alphabetical order; the order has no effect on
        /// binding or notification.
        /// </summary>
        public GTAdminParameterToolTip ApplProjectDir { get; set; }
        public GTAdminParameterToolTip AppType { get; set; }
        public GTAdminParameterToolTip Comment { get; set; }
        public GTAdminParameterToolTip CreoAgentHome { get; set; }
        public GTAdminParameterToolTip DataDir { get; set; }
        public GTAdminParameterToolTip DefaultBorrowDuration { get; set; }
        public GTAdminParameterToolTip DisplayName { get; set; }
        public GTAdminParameterToolTip ExternStartCmd { get; set; }
        public GTAdminParameterToolTip ExternStartCmdArgs { get; set; }
        public GTAdminParameterToolTip IsHidden { get; set; }
        public GTAdminParameterToolTip IsLocked { get; set; }
        public GTAdminParameterToolTip Lang { get; set; }
        public GTAdminParameterToolTip LicServer { get; set; }
        public GTAdminParameterToolTip LicServerBehavior { get; set; }
        public GTAdminParameterToolTip MaxBorrowDuration { get; set; }
        public GTAdminParameterToolTip MaxVersion { get; set; }
        public GTAdminParameterToolTip MinVersion { get; set; }
        public GTAdminParameterToolTip ProeDir { get; set; }
        public GTAdminParameterToolTip ProeStdKey { get; set; }
        public GTAdminParameterToolTip ProeUserDir { get; set; }
        public GTAdminParameterToolTip ProjectImage { get; set; }
        public GTAdminParameterToolTip ProjectName { get; set; }
        public GTAdminParameterToolTip PtcWfCache { get; set; }
        public GTAdminParameterToolTip PtcWfRoot { get; set; }
        public GTAdminParameterToolTip Release { get; set; }
        /// <summary>
        /// This is the last of 26 tooltip properties. A new one only needs another automatic
        /// property declared here, and the class aspect covers it with no extra wiring.
        /// </summary>
        public GTAdminParameterToolTip SortPos { get; set; }
    }
}
