/*
 * Fills the per-property tooltips of an Inventor project, showing which level supplies a
 * parameter's value. SetProject stores the project, and GenerateTooltip later reads its id.
 * GenerateTooltip finds the tooltip property by name through reflection and resets it. It then
 * shows the passed value as the project's own, or rebuilds the value from a database copy merged
 * in turn with the user's, computer's and id-1 system environments. The value is labelled with the
 * first level that yields a non-empty string.
 */
using System;
using System.Reflection;

using PostSharp.Patterns.Model;
using PostSharp.Serialization;

using global::Shared.Util;
using Shared.Extensions;
using Shared.i18n;

using Database.Model.Templates.System;

using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;

using GARDENOR.ViewModel;



namespace GARDENOR.Shared.DApp.Inventor.UI.ToolTips {
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTInventorProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// Set only by SetProject; GenerateTooltip reads its ProjectId when projectValue is empty,
        /// so SetProject must run before that path.
        /// </summary>
        IGTInvProject _project = null;

        /// <summary>
        /// GenerateTooltip looks up these properties by their exact names, so a propertyName that
        /// matches none of them changes nothing.
        /// </summary>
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

        #region Functions

        public void SetProject(IGTInvProject prj)
        {
            _project = prj; 
        }

        internal override void GenerateTooltip(string propertyName,string projectValue, bool isGlobal)
        {
            // Any exception thrown inside this block is caught and ignored, leaving the tooltip as
            // filled up to that point.
            try
            {
                GTAdminParameterToolTip tooltip = GetType().GetProperty(propertyName)?.GetValue(this) as GTAdminParameterToolTip;
                if (tooltip == null) return;
                // Clears the title and default so nothing from an earlier call remains.
                tooltip.SetTitle("");
                tooltip.SetDefaultValue(string.Empty, string.Empty);
                var translatedObj = ParameterTranslation[propertyName];
                if (translatedObj == null)
                {
                    tooltip.SetParameter(string.Empty);
                    tooltip.SetValue(string.Empty, string.Empty);
                    return;
                }
                tooltip.SetParameter(translatedObj.PropertyName);
                
                if (!projectValue.IsEmpty())
                {
                    tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_Project"), projectValue);
                }
                else
                {
                    // The merges below act on this clone and accumulate: the computer check still
                    // sees the user merge, and the last check sees both.
                    IGTInvProject prj = (IGTInvProject)new GTInventorDatabase().GetProjectById(_project.ProjectId)?.Clone();
                    if (prj == null) return;
                    prj.InventorMergeWithSysEnv(new GTInventorDatabase().GetSystemEnvForUser(GTAppUtil.GetUserName()));

                    // A missing property or null value becomes an empty string, which falls
                    // through to the next level.
                    var val = prj.GetType().GetProperty(translatedObj.TblPropertyName)?.GetValue(prj)?.ToString() ?? string.Empty;
                    if (!val.IsEmpty())
                    {
                        tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_UserGroup"), val);
                        return;
                    }

                    prj.InventorMergeWithSysEnv(new GTInventorDatabase().GetSystemEnvForComputer(Environment.MachineName));
                    val = prj.GetType().GetProperty(translatedObj.TblPropertyName)?.GetValue(prj)?.ToString() ?? string.Empty;
                    if (!val.IsEmpty())
                    {
                        tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_ComputerGroup"), val);
                        return;
                    }

                    prj.InventorMergeWithSysEnv(new GTInventorDatabase().GetSystemEnv(1));
                    val = prj.GetType().GetProperty(translatedObj.TblPropertyName)?.GetValue(prj)?.ToString() ?? string.Empty;
                    // This last level is set even when its value is empty.
                    tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Global"), val);
                }
            }
            catch { }
            
            return;
        }

        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            // Passes this instance to the static helper of the base class.
            return GTAbstractToolTipViewModel.GetToolTip(this, propertyName); 
        }

        #endregion

    }
}
