/*
 * Builds the tooltip text for each SolidWorks project parameter and shows where the effective
 * value comes from. Each public property holds one tooltip, found by reflection from the parameter
 * name. A non-empty project value is shown directly. Otherwise the project is reloaded from the
 * database and merged in turn with the user's, the computer's and then system environment 1
 * settings, and the first non-empty result is labelled with its source. SetProject must be called
 * before this fallback runs, because it reads the stored project's id.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using Shared.Extensions;
using Shared.Util;
using System;

namespace GARDENOR.Shared.DApp.SolidWorks.UI.ToolTips
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSolidWorksProjectToolTipViewModel : GTAbstractToolTipViewModel
    {

        /// <summary>
        /// Set only by SetProject. If it is still null when the fallback path runs, reading
        /// ProjectId throws and the catch block hides the error.
        /// </summary>
        private IGTSwxProject _project = null;
        public GTAdminParameterToolTip Comment { get; set; }
        public GTAdminParameterToolTip DisplayName { get; set; }
        public GTAdminParameterToolTip IsHidden { get; set; }
        public GTAdminParameterToolTip IsLocked { get; set; }
        public GTAdminParameterToolTip ProjectDir { get; set; }
        public GTAdminParameterToolTip ProjectImage { get; set; }
        public GTAdminParameterToolTip ProjectName { get; set; }
        public GTAdminParameterToolTip Release { get; set; }
        public GTAdminParameterToolTip SortPos { get; set; }
        public GTAdminParameterToolTip UseProjectGroups { get; set; }

        public void SetProject(IGTSwxProject prj)
        {
            _project = prj;
        }

        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            try
            {
                // propertyName must exactly match one of the tooltip properties above. Any other
                // name, or a property that is not a GTAdminParameterToolTip, leaves every tooltip
                // unchanged.
                if (GetType().GetProperty(propertyName)?.GetValue(this, null) is GTAdminParameterToolTip parameterTooltip)
                {
                    parameterTooltip.SetTitle("");
                    parameterTooltip.SetDefaultValue(string.Empty, string.Empty);

                    // A null translation blanks both the parameter and the value, so the tooltip
                    // shows no source label.
                    var trans = ParameterTranslation[propertyName];
                    if (trans == null)
                    {
                        parameterTooltip.SetParameter(string.Empty);
                        parameterTooltip.SetValue(string.Empty, string.Empty);
                    }
                    else
                    {
                        parameterTooltip.SetParameter(trans.PropertyName);

                        // A value defined on the project itself takes precedence over every
                        // environment level.
                        if (!projectValue.IsEmpty())
                        {
                            parameterTooltip.SetValue(global::Shared.i18n.GTLangUtil.GetTranslation("Tooltip_Creo_Project"), projectValue);
                        }
                        else
                        {
                            // If the project is not found, the method returns with the title and
                            // default already cleared and the parameter set, but the value left as
                            // it was.
                            var projListSys = new GTSolidWorksDatabase().GetProjectById(_project.ProjectId)?.Clone() as IGTSwxProject;
                            if (projListSys == null) return;

                            var sysenvUser = new GTSolidWorksDatabase().GetSystemEnvForUser(GTAppUtil.GetUserName());
                            // Merges accumulate on the same object, so the computer-level check
                            // below still includes the user merge.
                            projListSys.SolidWorksMergeWithSysEnv(sysenvUser);

                            // User Groups
                            var definedValue = projListSys.GetType().GetProperty(trans.TblPropertyName)?.GetValue(projListSys, null)?.ToString() ?? string.Empty;
                            if (!definedValue.IsEmpty())
                            {
                                parameterTooltip.SetValue(global::Shared.i18n.GTLangUtil.GetTranslation("Tooltip_Creo_UserGroup"), definedValue);
                            }
                            else
                            {
                                var sysenvComputer = new GTSolidWorksDatabase().GetSystemEnvForComputer(Environment.MachineName);
                                projListSys.SolidWorksMergeWithSysEnv(sysenvComputer);

                                // Computer Groups
                                definedValue = projListSys.GetType().GetProperty(trans.TblPropertyName)?.GetValue(projListSys, null)?.ToString() ?? string.Empty;
                                if (!definedValue.IsEmpty())
                                {
                                    parameterTooltip.SetValue(global::Shared.i18n.GTLangUtil.GetTranslation("Tooltip_Creo_ComputerGroup"), definedValue);
                                }
                                else
                                {
                                    // This is the last level, so its result is shown under the
                                    // global label even when it is empty.
                                    var sysenvDefault = new GTSolidWorksDatabase().GetSystemEnv(1);
                                    {
                                        projListSys.SolidWorksMergeWithSysEnv(sysenvDefault);
                                        definedValue = projListSys.GetType().GetProperty(trans.TblPropertyName)?.GetValue(projListSys, null)?.ToString() ?? string.Empty;

                                        // Global 
                                        parameterTooltip.SetValue(global::Shared.i18n.GTLangUtil.GetTranslation("Tooltip_Global"), definedValue);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // fail silent
            }
        }


        /// <summary>
        /// Passes this instance to the base lookup, which resolves the tooltip by name.
        /// </summary>
        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            return GetToolTip(this, propertyName);
        }
    }
}
