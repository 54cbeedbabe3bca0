/*
 * Fills the parameter tooltips of a project view model, showing both a parameter's value and the
 * level that supplies it. GenerateTooltip finds the tooltip property on this object by name
 * through reflection and clears it. It then fills the tooltip from the given project value, or
 * else from the project stored by SetProject. That project is reloaded and merged in turn with the
 * user's, the computer's and the top-level system environment, stopping at the first level that
 * yields a non-empty value.
 */
using Shared.DB.Model;
using System;
using System.Windows.Threading;
using App_CED.Database;
using GARDENOR.Shared.DB;
using Shared.i18n;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using Shared.Extensions;
using Shared.Util;

namespace GARDENOR.Shared.DApp.CoCreate.UI.ToolTips
{
    public partial class GTCedProjectToolTipViewModel : GTAbstractToolTipViewModel
    {

        public GTAdminParameterToolTip WorkDir { get; set; }


        public void SetProject(GTTblCedProjectDTO prj)
        {
            _project = prj;
        }

        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            try
            {

                // propertyName must name a public property of this view model that holds a
                // GTAdminParameterToolTip; otherwise the method returns without changing anything.
                var property = this.GetType().GetProperty(propertyName)?.GetValue(this) as GTAdminParameterToolTip;
                if (property == null) return;
                // Title and default are blanked first so text from an earlier call does not
                // remain.
                property.SetTitle("");
                property.SetDefaultValue(string.Empty, string.Empty);


                var translation = ParameterTranslation[propertyName];
                if (translation == null)
                {
                    property.SetParameter(string.Empty);
                    property.SetValue(string.Empty, string.Empty);
                }
                else
                {
                    property.SetParameter(translation.PropertyName);

                    // A non-empty value passed in by the caller wins and is labelled as coming
                    // from the project.
                    if (!projectValue.IsEmpty())
                    {
                        property.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_Project"), projectValue);
                    }
                    else
                    {
                        // Reloads the stored project by its Id; if none is found, the tooltip is
                        // left with no value.
                        var toolTipPrj = (GTTblCedProjectDTO) new GTCedDatabase().GetProjectById(_project.Id)?.Clone();
                        if (toolTipPrj == null) return;
                        
                        var sysEnvUser = new GTCedDatabase().GetSystemEnvForUser(GTAppUtil.GetUserName());
                        // Merges accumulate on the same object, so each later level only adds to
                        // what the user environment already supplied.
                        toolTipPrj.CedMergeWithSysEnv(sysEnvUser);
                        
                        // Reads the column named by TblPropertyName through reflection; a missing
                        // property or null value becomes an empty string.
                        var testPropu = toolTipPrj.GetType().GetProperty(translation.TblPropertyName)
                            ?.GetValue(toolTipPrj)?.ToString() ?? string.Empty;
                        if (!testPropu.IsEmpty())
                        {
                            property.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_UserGroup"), testPropu);
                            return;
                        }

                        var sysEnvMachine = new GTCedDatabase().GetSystemEnvForComputer(System.Environment.MachineName);
                        toolTipPrj.CedMergeWithSysEnv(sysEnvMachine);
                        testPropu = toolTipPrj.GetType().GetProperty(translation.TblPropertyName)
                            ?.GetValue(toolTipPrj)?.ToString() ?? string.Empty;
                        if (!testPropu.IsEmpty())
                        {
                            property.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_ComputerGroup"), testPropu);
                            return;

                        }

                        var sysEnvTop = new GTCedDatabase().GetSystemEnv(1);
                        toolTipPrj.CedMergeWithSysEnv(sysEnvTop);
                        testPropu = toolTipPrj.GetType().GetProperty(translation.TblPropertyName)
                            ?.GetValue(toolTipPrj)?.ToString() ?? string.Empty;
                        // The last level is labelled global and is set even when its value is
                        // empty.
                        property.SetValue(GTLangUtil.GetTranslation("Tooltip_Global"), testPropu);


                    }


                }
            }
            catch (Exception e)
            {
                // Hier passiert gar nichts, ist aber gut wenn Properties buggy sind
            }

        }

        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            // Passes this instance so the shared overload can resolve the property on this view
            // model.
            return GetToolTip(this, propertyName);
        }
    }
}
