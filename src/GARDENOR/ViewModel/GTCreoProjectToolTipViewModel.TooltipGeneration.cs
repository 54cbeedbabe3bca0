/*
 * Fills parameter tooltips with the value that applies to a project and the level it comes from.
 * GenerateTooltip finds a tooltip property on this view model by name through reflection, clears
 * it, then shows the project's own value. If that value is empty, it loads the stored project and
 * merges it in turn with the user, computer and global system environments, stopping at the first
 * non-empty value. SetProject must be called before that fallback runs.
 */
using CreoApp.Database;
using GARDENOR.Shared.Const;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using MahApps.Metro.IconPacks;
using Shared.Extensions;
using Shared.i18n;
using Shared.Util;
using System;

namespace GARDENOR.ViewModel
{
    public partial class GTCreoProjectToolTipViewModel : GTAbstractToolTipViewModel
    {
        public GTAdminParameterToolTip SyncBeforeProjectStart { get; set; }
        public GTAdminParameterToolTip SyncKey { get; set; }
        public GTAdminParameterToolTip UseExternalStart { get; set; }
        public GTAdminParameterToolTip UseProjectGroups { get; set; }

        /// <summary>
        /// The fallback in GenerateTooltip reads this project's IntProjectId, so it needs this set
        /// first.
        /// </summary>
        public void SetProject(GTCreoProjectDto prj)
        {
            _project = prj;
        }
        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            // Any exception, such as a missing stored project, ends generation silently and can
            // leave the tooltip partly filled.
            try
            {
                // Only a property of type GTAdminParameterToolTip, such as SyncKey, works here;
                // any other name or type gives null and leaves everything unchanged.
                var t = this.GetType().GetProperty(propertyName)?.GetValue(this) as GTAdminParameterToolTip;
                if (t == null)
                {
                    return;
                }
                t.SetTitle("");
                t.SetDefaultValue(string.Empty, string.Empty);
                var tt = ParameterTranslation[propertyName];
                // With no translation entry, the parameter name and value stay blank.
                if (tt == null)
                {
                    t.SetParameter(string.Empty);
                    t.SetValue(string.Empty, string.Empty);
                }
                else
                {
                    t.SetParameter(tt.PropertyName);
                    if (!projectValue.IsEmpty())
                    {
                        t.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_Project"), projectValue);
                    }
                    else
                    {
                        var db = new GTCreoDatabase();
                        // Merges add up on this one clone p, so the computer and global checks run
                        // on top of the earlier merges.
                        var p = db.GetProjectById(_project.IntProjectId).Clone() as GTCreoProjectDto;
                        p.MergeWithSysEnv(db.GetSystemEnvForUser(GTAppUtil.GetUserName()));
                        var v = p.GetType().GetProperty(tt.TblPropertyName)?.GetValue(p)?.ToString() ?? string.Empty;
                        if (!v.IsEmpty())
                        {
                            t.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_UserGroup"), v);
                            return;
                        }
                        p.MergeWithSysEnv(db.GetSystemEnvForComputer(Environment.MachineName));
                        v = p.GetType().GetProperty(tt.TblPropertyName)?.GetValue(p)?.ToString() ?? string.Empty;
                        if(!v.IsEmpty())
                        {
                            t.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_ComputerGroup"), v);
                            return;
                        }
                        // The last level is shown even if its value is empty.
                        p.MergeWithSysEnv(db.GetSystemEnv(1));
                        v = p.GetType().GetProperty(tt.TblPropertyName)?.GetValue(p)?.ToString() ?? string.Empty;
                        t.SetValue(GTLangUtil.GetTranslation("Tooltip_Global"), v);
                    }                  
                }
            }
            catch 
            { 
            }
            
            
        }

        internal override GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            // Uses the shared lookup with this instance as the source.
            return GetToolTip(this, propertyName);
        }

        
    }
}
