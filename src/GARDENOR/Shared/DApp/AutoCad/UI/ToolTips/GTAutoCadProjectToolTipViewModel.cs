/*
 * Fills per-property tooltips for an AutoCAD project view model. GenerateTooltip finds a tooltip
 * property by name through reflection, resets it, and sets its parameter text from the translation
 * table. A non-empty project value is shown directly. Otherwise GetToolTipValue reloads the
 * project from the database and merges system environments onto a copy, first for the user, then
 * for the computer, then the global one, stopping at the first non-empty value. The database
 * lookup uses the id of the project given to SetProject.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.ViewModel;
using Shared.Extensions;
using Shared.i18n;
using Shared.Util;
using System;

namespace GARDENOR.Shared.DApp.AutoCad.UI.ToolTips
{
    public class GTAutoCadProjectToolTipViewModel : GTAbstractToolTipViewModel
    {

        /// <summary>
        /// Null until SetProject is called; only its ProjectId is read, to reload the project from
        /// the database.
        /// </summary>
        private IGTAcadProject _project;
        public void SetProject(IGTAcadProject  prj)
        {
            this._project = prj;
        }

        public GARDENOR.ViewModel.GTAdminParameterToolTip Comment { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip DisplayName { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip IsHidden { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip IsLocked { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip ProjectDir { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip ProjectImage { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip ProjectName { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip Release { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip SortPos { get; set; }
        public GARDENOR.ViewModel.GTAdminParameterToolTip UseProjectGroups { get; set; }

        internal override void GenerateTooltip(string propertyName, string projectValue, bool isGlobal)
        {
            // Any exception from reflection, translation lookup or database access is swallowed,
            // so the tooltip can be left partly filled.
            try
            {
                //Tooltip
                if (!(this.GetType().GetProperty(propertyName)?.GetValue(this, null) is GARDENOR.ViewModel.GTAdminParameterToolTip tooltip))
                    return;

                tooltip.SetTitle("");

                // defaultValue
                tooltip.SetDefaultValue(string.Empty, string.Empty);

                // description
                var descriptionObj = ParameterTranslation[propertyName];
                // Without a translation entry, parameter and value are cleared so no text from an
                // earlier call remains.
                if (descriptionObj == null)
                {
                    tooltip.SetParameter(string.Empty);
                    tooltip.SetValue(string.Empty, string.Empty);
                    return;
                }

                tooltip.SetParameter(descriptionObj.PropertyName);

                // A project-level value takes precedence, so the environment chain is only
                // consulted when the project leaves the setting empty.
                if (!projectValue.IsEmpty())
                    tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_Project"), projectValue);
                else
                    GetToolTipValue(descriptionObj, tooltip);

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Delegates to the static helper with this instance as the target.
        /// </summary>
        internal override GARDENOR.ViewModel.GTAdminParameterToolTip GetToolTip(string propertyName)
        {
            return GTAbstractToolTipViewModel.GetToolTip(this, propertyName);
        }

        private void GetToolTipValue(GTTranslationObj descriptionObj, GARDENOR.ViewModel.GTAdminParameterToolTip tooltip)
        {
            var db = new GTAutoCadDatabase();

            // The merges below are applied to this clone rather than to the object returned by the
            // database; an unknown id leaves the tooltip value unchanged.
            var prj = (IGTAcadProject)db.GetProjectById(this._project.ProjectId)?.Clone();
            if (prj == null) return;
            
            //UserLowest
            prj.AutoCadMergeWithSysEnv(db.GetSystemEnvForUser(GTAppUtil.GetUserName()));
            // A missing property or a null value becomes an empty string, which falls through to
            // the next level.
            string dataStr = prj.GetType().GetProperty(descriptionObj.TblPropertyName)?.GetValue(prj, null)
                ?.ToString() ?? string.Empty;

            if (!dataStr.IsEmpty())
            {
                tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_UserGroup"), dataStr);
                return;
            }

            //ComputerLowest
            prj.AutoCadMergeWithSysEnv(db.GetSystemEnvForComputer(Environment.MachineName));
             // Merges accumulate on the same copy, so the computer environment is applied on top
             // of the user merge.
             dataStr = prj.GetType().GetProperty(descriptionObj.TblPropertyName)?.GetValue(prj, null)
                ?.ToString() ?? string.Empty;

            if (!dataStr.IsEmpty())
            {
                tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Creo_ComputerGroup"), dataStr);
                return;
            }

            //Global
            prj.AutoCadMergeWithSysEnv(db.GetSystemEnv(1));
             // Id 1 selects the global environment; its result is shown even when empty, ending
             // the chain.
             dataStr = prj.GetType().GetProperty(descriptionObj.TblPropertyName)?.GetValue(prj, null)
                 ?.ToString() ?? string.Empty;
            tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Global"), dataStr);
        }
    }
}
