/*
 * Holds one settable tooltip entry for each administrator parameter, on top of the shared abstract
 * tooltip view model. PostSharp's NotifyPropertyChanged aspect adds change notification to these
 * auto-properties, so a bound view refreshes when an entry is replaced.
 */
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.DApp.Inventor.UI.ToolTips
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTInventorToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region Properties
        /// <summary>
        /// The properties are in alphabetical order. None of the declarations sets an initial value
        /// or checks what is assigned. Replacing an entry raises the added notification under that
        /// property's name.
        /// </summary>
        public GTAdminParameterToolTip AddInLocation { get; set; }
        public GTAdminParameterToolTip CanSelectMode { get; set; }
        public GTAdminParameterToolTip ConfigLocation { get; set; }
        public GTAdminParameterToolTip ConfigPath { get; set; }
        public GTAdminParameterToolTip CopyAddIns { get; set; }
        public GTAdminParameterToolTip CopyApplConfig { get; set; }
        public GTAdminParameterToolTip CopyCustomFile { get; set; }
        public GTAdminParameterToolTip Data { get; set; }
        public GTAdminParameterToolTip DefaultLicBorrowDuration { get; set; }
        public GTAdminParameterToolTip DelAddInsDependent { get; set; }
        public GTAdminParameterToolTip DelAddInsIndependent { get; set; }
        public GTAdminParameterToolTip DelApplConfig { get; set; }
        public GTAdminParameterToolTip DelCustomFile { get; set; }
        public GTAdminParameterToolTip EnableStopBatches { get; set; }
        public GTAdminParameterToolTip FilterLang { get; set; }
        public GTAdminParameterToolTip InstallDir { get; set; }
        public GTAdminParameterToolTip Lang { get; set; }
        public GTAdminParameterToolTip MaxLicBorrowDuration { get; set; }
        public GTAdminParameterToolTip StartupFolder { get; set; }
        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }
        public GTAdminParameterToolTip UiLocation { get; set; }
        public GTAdminParameterToolTip UiPath { get; set; }
        /// <summary>
        /// A new parameter needs only another auto-property of this type, because the class-level
        /// aspect covers it with no further code.
        /// </summary>
        public GTAdminParameterToolTip UserApplConfig { get; set; }
        #endregion Properties
    }
}
