/*
 * Fills in the tooltip for one Creo setting, chosen by name. GenerateTooltip finds the matching
 * tooltip property on this instance by reflection and clears its title and default value. In the
 * global case it then passes a fresh system-environment record reset to its defaults to
 * GenerateGlobal. Otherwise it passes the system environment read from the Creo database to
 * GenerateGroup. Any exception is swallowed.
 */
using GARDENOR.Shared.ViewModel;
using MahApps.Metro.IconPacks;
using Microsoft.Extensions.DependencyInjection;
using PostSharp.Patterns.Model;
using Quartz;
using Quartz.Impl;
using Shared.DB.Model;
using static GARDENOR.ViewModel.GTToolTip.GTToolTipBaseViewModel;

namespace GARDENOR.ViewModel
{
    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// GenerateTooltip reaches each of these properties by its exact property name, so renaming
        /// one changes the name callers must pass.
        /// </summary>
        public GTAdminParameterToolTip ProeStdKey { get; set; }

        public GTAdminParameterToolTip ProeUserDir { get; set; }

        public GTAdminParameterToolTip PtcWfCache { get; set; }

        public GTAdminParameterToolTip PtcWfRoot{ get; set; }

        public GTAdminParameterToolTip ShowLics { get; set; }

        public GTAdminParameterToolTip Sutdata { get; set; }

        public GTAdminParameterToolTip ElrotraDupGroup { get; set; }

        public GTAdminParameterToolTip ElrotraOnlyProjectKey { get; set; }

        public GTAdminParameterToolTip ElrotraSyncProeKeys { get; set; }

        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }

        public GTAdminParameterToolTip TimeoutFlexNetServer { get; set; }

        public GTAdminParameterToolTip TrailDir { get; set; }

        public GTAdminParameterToolTip UiFileLocation { get; set; }

        public GTAdminParameterToolTip UserConfigDir { get; set; }

        public GTAdminParameterToolTip UserConfigPro { get; set; }

        public GTAdminParameterToolTip UserConfigUi { get; set; }

        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            try
            {
                // The result is null when no public property has this name or its value is not a
                // GTAdminParameterToolTip, and then the method does nothing.
                GTAdminParameterToolTip tooltipProperty = this.GetType().GetProperty(propertyName)?.GetValue(this, null) as GTAdminParameterToolTip;


                if (tooltipProperty != null)
                {
                    // Title and default are cleared first, so text from an earlier call stays only
                    // if the generate step below sets it again.
                    tooltipProperty.SetTitle("");
                    tooltipProperty.SetDefaultValue(string.Empty, string.Empty);
                    if (isGlobal)
                    {
                        // The global case works from a new record reset to its defaults, not from
                        // a stored one.
                        var global = Database.Model.System.GTDabaseExtensions.AsInterface(new GTTblCreoSystemEnv());
                        global.SetToDefault();
                        GenerateGlobal(tooltipProperty, propertyName, projectValue, global);
                    }
                    else
                    {
                        GenerateGroup(tooltipProperty, propertyName, projectValue);
                    }
                }
            }
            catch { }
        }

        internal override GTAdminParameterToolTip GetToolTip(string propertyName) => GetToolTip(this, propertyName);

        private void GenerateGroup(GTAdminParameterToolTip tooltip, string propertyName, string projectValue)
        {
            // The group case reads the system-environment entry with id 1 and passes it on
            // together with false.
            GenerateGroup(tooltip, propertyName, projectValue, new CreoApp.Database.GTCreoDatabase().GetSystemEnv(1), false);
        }
    }
}
