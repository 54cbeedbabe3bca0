/*
 * Exposes one settable tooltip object per admin parameter on the partial tooltip view model, so
 * each setting in the view can bind to its own tooltip; the PostSharp aspect on the class raises
 * change notifications when any of these properties is reassigned.
 */
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// None of these properties has an initializer, so each stays null until code outside this
        /// file assigns it.
        /// </summary>
        public GTAdminParameterToolTip ProeDir { get; set; }

        public GTAdminParameterToolTip ProeUserDir { get; set; }

        public GTAdminParameterToolTip PlotConfigDir { get; set; }

        public GTAdminParameterToolTip PlotFileDir { get; set; }

        public GTAdminParameterToolTip TrailDir { get; set; }

        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }

        public GTAdminParameterToolTip ProeStdKey { get; set; }

        public GTAdminParameterToolTip ElrotraSyncProeKeys { get; set; }

        public GTAdminParameterToolTip ElrotraOnlyProjectKey { get; set; }

        public GTAdminParameterToolTip Sutdata { get; set; }

        public GTAdminParameterToolTip ElrotraDupGroup { get; set; }

        public GTAdminParameterToolTip PtcWfRoot { get; set; }

        public GTAdminParameterToolTip PtcWfCache { get; set; }

        public GTAdminParameterToolTip TimeoutFlexNetServer { get; set; }

        public GTAdminParameterToolTip ShowLics { get; set; }
    }
}
