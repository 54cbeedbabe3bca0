/*
 * Holds one tooltip object for each client tool setting, and fills a tooltip when asked by the
 * setting's name. GenerateTooltip finds the matching property by reflection and clears its title
 * and default value. It then passes the tooltip on, with a license server record, to the global or
 * group generator. Any exception during this is caught and discarded.
 */
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTStoolsClientToolTipViewModel : GTAbstractToolTipViewModel
    {

        /// <summary>
        /// Each property is looked up by its exact name in GenerateTooltip, so renaming one stops
        /// its tooltip from being filled.
        /// </summary>
        public GTAdminParameterToolTip CalcLicExtensions { get; set; }

        public GTAdminParameterToolTip CreateDesktopLink { get; set; }

        public GTAdminParameterToolTip DeleteFromClient { get; set; }

        public GTAdminParameterToolTip DesktopLinkArguments { get; set; }

        public GTAdminParameterToolTip DesktopLinkDisplayName { get; set; }

        public GTAdminParameterToolTip DesktopLinkExecutionPath { get; set; }

        public GTAdminParameterToolTip DisplayCreoSel { get; set; }

        public GTAdminParameterToolTip DisplayInvalidProjects { get; set; }

        public GTAdminParameterToolTip DisplayLangSel { get; set; }

        public GTAdminParameterToolTip GetLicExtensions { get; set; }

        public GTAdminParameterToolTip GetUsedBy { get; set; }

        public GTAdminParameterToolTip LogNoProjectPermissions { get; set; }

        public GTAdminParameterToolTip PaaDisableSupport { get; set; }

        public GTAdminParameterToolTip SendErrorResult { get; set; }

        public GTAdminParameterToolTip ShowLics { get; set; }

        public GTAdminParameterToolTip ElrotraDupGroup { get; set; }

        public GTAdminParameterToolTip TimeoutFlexNetServer { get; set; }
        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            try
            {
                // An unknown name, or a property that is not a tooltip, gives null and the call
                // does nothing.
                GTAdminParameterToolTip tooltip = this.GetType().GetProperty(propertyName)?.GetValue(this) as GTAdminParameterToolTip;
                if (tooltip != null)
                {
                    // Clearing first stops a title or default from an earlier call from
                    // persisting.
                    tooltip.SetTitle("");
                    tooltip.SetDefaultValue(string.Empty,string.Empty);
                    // The global case gets a new license server record reset to its defaults
                    // rather than a stored one.
                    if (isGlobal)
                        GenerateGlobal(tooltip, propertyName, projectValue, new global::Shared.DB.Model.GARDENORLicServer().SetToDefault());
                    else
                        GenerateGroup(propertyName, projectValue, tooltip);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Hands itself to the base lookup, so properties are read from this instance.
        /// </summary>
        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            return GetToolTip(this, propertyName);
        }
        private void GenerateGroup(string propertyName, string projectValue, GTAdminParameterToolTip tooltip)
        {
            // Reads the stored record for environment id 1, or makes an empty record with that id
            // when none is stored.
            var settings = GARDENOR.Shared.DB.GTDataBase.GetInstance().GetGardenorLicServer(1) ?? new global::Shared.DB.Model.GARDENORLicServer() { SystemEnvId = 1 };
            GenerateGroup(tooltip, propertyName, projectValue, settings, false);
        }

    }
}
