/*
 * Holds one tooltip object per project administration parameter as public settable auto-properties
 * on a partial view model derived from GTAbstractToolTipViewModel. They carry no logic or
 * defaults, so each stays null until other code assigns it.
 */
using PostSharp.Patterns.Model;
using CommunityToolkit.Mvvm.Input;
using GARDENOR.Shared.ViewModel;
using GARDENOR.Clients.Shared.Model.GTCDXmlDataModel;

namespace GARDENOR.ViewModel {
    public partial class GTCreoProjectToolTipViewModel : GTAbstractToolTipViewModel {
        /// <summary>
        /// Each property is an independent slot, so assigning one leaves the others unchanged.
        /// </summary>
        public GTAdminParameterToolTip ProjectName { get; set; }
        public GTAdminParameterToolTip PtcWfCache { get; set; }
        public GTAdminParameterToolTip SortPos { get; set; }
        public GTAdminParameterToolTip UseExternalStart { get; set; }
        public GTAdminParameterToolTip UseProjectGroups { get; set; }
        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }
        public GTAdminParameterToolTip SyncKey { get; set; }
        public GTAdminParameterToolTip ProjectImage { get; set; }
        public GTAdminParameterToolTip LicServerBehavior { get; set; }
        public GTAdminParameterToolTip MaxBorrowDuration { get; set; }
        public GTAdminParameterToolTip Lang { get; set; }
        public GTAdminParameterToolTip LicServer { get; set; }
        public GTAdminParameterToolTip MaxVersion { get; set; }
        public GTAdminParameterToolTip ProeStdKey { get; set; }
        public GTAdminParameterToolTip ProeUserDir { get; set; }
        public GTAdminParameterToolTip MinVersion { get; set; }
        public GTAdminParameterToolTip ProeDir { get; set; }
        /// <summary>
        /// These four keep their lowercase spelling and ToolTip suffix, and C# names are
        /// case-sensitive, so anything referring to them by name must use this exact form.
        /// </summary>
        public GTAdminParameterToolTip displayNameToolTip { get; set; }
        public GTAdminParameterToolTip defaultBorrowDurationToolTip { get; set; }
        public GTAdminParameterToolTip dataDirToolTip { get; set; }
        public GTAdminParameterToolTip isHiddenToolTip { get; set; }
    }
}
