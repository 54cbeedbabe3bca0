using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using Shared.DB.Model;
using System.Reflection;
using GARDENOR.Shared.ViewModel;
using Database.Model.System;
using Database.Model.Templates.System;



namespace GARDENOR.Shared.DApp.Inventor.UI.ToolTips
{
    public partial class GTInventorToolTipViewModel : GTAbstractToolTipViewModel
    {
        public GTAdminParameterToolTip UserConfigDir { get; set; }
        public GTAdminParameterToolTip UserCustomFile { get; set; }

        //*************************************************************************************************
        // GenerateTooltip
        //*************************************************************************************************
        /// <summary>
        /// Generiert den spezifischen Tooltip für einen Parameter.
        /// </summary>
        /// <param name="propertyName">Name der Eigenschaft.</param>
        /// <param name="projectValue">Wert aus dem Projekt.</param>
        /// <param name="isGlobal">True wenn der Wert Global ist.</param>
        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            // Any failure while building the tooltip is swallowed, so a broken database read
            // leaves the previous tooltip content instead of interrupting the settings view.
            try
            {
                // The property is looked up by name through reflection, so propertyName must match
                // a public property such as UserConfigDir exactly; an unknown name or a property
                // of another type yields null and the tooltip is left untouched.
                var tttip = GetType().GetProperty(propertyName)?.GetValue(this, null) as GTAdminParameterToolTip;
                if (tttip != null)
                {
                    // Title and default value are cleared first so that text from an earlier call
                    // never survives when the following branch fails or sets nothing.
                    tttip.SetTitle("");
                    tttip.SetDefaultValue(string.Empty, string.Empty);

                    if (isGlobal)
                    {
                        var sysEnv = new GTTblSystemEnv()
                            .AsInterface();
                        // A fresh record reset to its defaults supplies the global default values
                        // that the project value is compared against.
                        sysEnv.SetToDefault();
                        GenerateGlobal(tttip, propertyName, projectValue, sysEnv);


                    }
                    else
                    {
                        GenerateGroup(tttip, propertyName, projectValue);
                    }

                }
            }
            catch
            {
                //ignore
            }
        }

        //*************************************************************************************************
        // GetToolTip
        //*************************************************************************************************
        /// <summary>
        /// Holt ein Tooltipobejkt.
        /// </summary>
        /// <param name="propertyName">Name der Eigenschaft.</param>
        /// <returns>Das Tooltipobjekt.</returns> 
        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            // Only forwards to the base lookup.
            return GetToolTip(this, propertyName);
        }

        //*************************************************************************************************
        // GenerateGroup
        //*************************************************************************************************
        /// <summary>
        /// Generiert den Standard Tooltip für einen Parameter einer Gruppe.
        /// </summary>
        /// <param name="tooltip">Das Tooltip welches gefüllt wird.</param>
        /// <param name="propertyName">Name das Property.</param>
        /// <param name="projectValue">Der Wert des Projektes</param>
        private void GenerateGroup(GTAdminParameterToolTip tooltip, string propertyName, string projectValue)
        {
            // Group values are always read from system environment record 1, whatever project is
            // open.
            var group = new GTInventorDatabase().GetSystemEnv(1);
            GenerateGroup(tooltip, propertyName, projectValue, group, false);
        }
    }
}
