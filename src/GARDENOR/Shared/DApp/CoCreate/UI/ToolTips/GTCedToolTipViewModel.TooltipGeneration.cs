/*
 * Fills the tooltip for one admin parameter by finding the tooltip property with that name,
 * clearing its title and default value, and then passing it to global generation with a freshly
 * defaulted environment record, or to group generation with the environment loaded from the
 * database.
 */
namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    using Database.Model.System;
    using GARDENOR.Shared.ViewModel;
    using GARDENOR.ViewModel;


    public partial class GTCedToolTipViewModel : GTAbstractToolTipViewModel
    {
        public GTAdminParameterToolTip WmdtProfile { get; set; }

        public GTAdminParameterToolTip WorkDir { get; set; }
        public GTAdminParameterToolTip WritePlotdefs { get; set; }

        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            // Any exception during lookup or generation is swallowed, so a failure leaves the
            // tooltip as far as it got.
            try
            {
                // The lookup is by name through reflection, so an unknown name or a null property
                // does nothing.
                if (GetType().GetProperty(propertyName)?.GetValue(this) is GTAdminParameterToolTip propertyToolTip)
                {
                    propertyToolTip.SetTitle("");
                    propertyToolTip.SetDefaultValue(string.Empty, string.Empty);

                    if (isGlobal)
                    {
                        var envDefault = new global::Shared.DB.Model.GTTblSystemEnv();

                        // The new record is reset to its defaults before being passed on as the
                        // global reference.
                        envDefault.AsInterface().SetToDefault();
                        GenerateGlobal(propertyToolTip, propertyName, projectValue, envDefault);
                    }
                    else
                    {
                        GenerateGroup(propertyToolTip, propertyName, projectValue);
                    }
                }
            }
            catch {}
        }

        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            return GetToolTip(this, propertyName);
        }

        private void GenerateGroup(GTAdminParameterToolTip tooltip, string propertyName, string projectValue)
        {
            GenerateGroup(tooltip, propertyName, projectValue, new App_CED.Database.GTCedDatabase().GetSystemEnv(1), false);
        }
    }
}
