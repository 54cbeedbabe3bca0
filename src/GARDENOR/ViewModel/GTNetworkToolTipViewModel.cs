/*
 * Builds tooltips for four network parameters. GenerateTooltip finds the tooltip by property name,
 * clears its title and default value, then fills it from either a freshly defaulted system
 * environment (global) or the database's system environment (group).
 */
namespace GARDENOR.ViewModel
{
    using global::Shared.DB.Model;
    using GARDENOR.Shared.ViewModel;

    using global::Database.Model.Templates.System;
    using global::Database.Model.System;


    using GARDENOR.Properties;
    using GARDENOR.Shared.DB;

    using PostSharp.Patterns.Model;


    public class GTNetworkToolTipViewModel : GTAbstractToolTipViewModel
    {
        public GTAdminParameterToolTip Connect { get; set; }
        public GTAdminParameterToolTip LinkStatus { get; set; }
        public GTAdminParameterToolTip Reconnect { get; set; }
        public GTAdminParameterToolTip UserServer { get; set; }

        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            // Any exception is swallowed, so a failure can leave the tooltip cleared but unfilled.
            try
            {
                // Reflection returns null for an unknown name or a property that isn't a
                // GTAdminParameterToolTip, and that case is silently ignored.
                var tp = this.GetType().GetProperty(propertyName)?.GetValue(this) as GTAdminParameterToolTip;

                if (tp == null)
                {
                    return;
                }

                // Reset first so values from an earlier call never remain.
                tp.SetTitle("");
                tp.SetDefaultValue(string.Empty, string.Empty);

                if (isGlobal)
                {
                    // The global case uses a new record set to defaults, not stored database
                    // values.
                    var sysEnv = new GTTblSystemEnv().AsInterface();
                    sysEnv.SetToDefault();
                    this.GenerateGlobal(tp, propertyName, projectValue, sysEnv);
                }
                else
                {
                    this.GenerateGroup(tp, propertyName, projectValue);
                }
            }
            catch
            {
            }
        }

        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            // Delegates to the shared static helper, passing this instance.
            return GTAbstractToolTipViewModel.GetToolTip(this, propertyName);
        }

        private void GenerateGroup(GTAdminParameterToolTip tooltip, string propertyName, string projectValue)
        {
            // Reads the system environment through the database singleton with argument 1, then
            // calls the inherited five-argument overload with false.
            this.GenerateGroup(tooltip, propertyName, projectValue, GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1), false);
        }
    }
}
