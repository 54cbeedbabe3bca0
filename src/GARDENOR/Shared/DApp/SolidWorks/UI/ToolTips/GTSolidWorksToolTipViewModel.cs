/*
 * Holds one admin-parameter tooltip per SolidWorks setting and fills a chosen one on request.
 * GenerateTooltip matches the given name against a public property through reflection, clears that
 * tooltip's title and default value, then passes it to the base class's global or group generator.
 * The global path gets a new system environment record set to defaults, and the group path gets
 * record 1 from the SolidWorks database. Any failure is swallowed silently.
 */
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using Shared.DB.Model;

namespace GARDENOR.Shared.DApp.SolidWorks.UI.ToolTips {
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSolidWorksToolTipViewModel : GTAbstractToolTipViewModel {
        #region properties
        /// <summary>
        /// Each property name doubles as the parameter name passed to GenerateTooltip, so renaming
        /// one breaks that lookup.
        /// </summary>
        public GTAdminParameterToolTip CopySldReg {
            get;
            set;
        }
        public GTAdminParameterToolTip Data {
            get;
            set;
        }
        public GTAdminParameterToolTip DefaultLicBorrowDuration {
            get;
            set;
        }
        public GTAdminParameterToolTip DelConfigCurrentUser {
            get;
            set;
        }
        public GTAdminParameterToolTip EnableStopBatches {
            get;
            set;
        }
        public GTAdminParameterToolTip FilterLang {
            get;
            set;
        }
        public GTAdminParameterToolTip GetUsedBy {
            get;
            set;
        }
        public GTAdminParameterToolTip InstallDir {
            get;
            set;
        }
        public GTAdminParameterToolTip Lang {
            get;
            set;
        }
        public GTAdminParameterToolTip MaxLicBorrowDuration {
            get;
            set;
        }
        public GTAdminParameterToolTip ShowLics {
            get;
            set;
        }
        public GTAdminParameterToolTip StartupFolder {
            get;
            set;
        }
        public GTAdminParameterToolTip SyncBeforeProjectStart {
            get;
            set;
        }
        public GTAdminParameterToolTip TimeoutFlexNetServer {
            get;
            set;
        }
        public GTAdminParameterToolTip UserConfigDir {
            get;
            set;
        }
        public GTAdminParameterToolTip UserConfigSldreg {
            get;
            set;
        }
        #endregion
        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal) {
            try {
                // An unknown name, an unset property or a property of another type gives null, and
                // the call then does nothing.
                var tooltip = GetType().GetProperty(propertyName)?.GetValue(this) as GTAdminParameterToolTip;
                if (tooltip == null)
                    return;
                // Both values are cleared before either branch runs.
                tooltip.SetTitle("");
                tooltip.SetDefaultValue(string.Empty, string.Empty);
                if (isGlobal) {
                    // Global mode works from a new record reset to defaults, not from stored data.
                    var env = new GTTblSystemEnv().AsInterface();
                    env.SetToDefault();
                    GenerateGlobal(tooltip, propertyName, projectValue, env);
                    return;
                }
                GenerateGroup(tooltip, propertyName, projectValue);
            }
            catch {
                return;
            }
        }
        internal override GTAdminParameterToolTip GetToolTip(string propertyName) {
            return GetToolTip(this, propertyName);
        }
        private void GenerateGroup(GTAdminParameterToolTip tooltip, string propertyName, string projectValue) {
            // Group mode always reads system environment record 1.
            GenerateGroup(tooltip, propertyName, projectValue, 
                          new GTSolidWorksDatabase().GetSystemEnv(1) , false);
            return;
        }
    }
}
