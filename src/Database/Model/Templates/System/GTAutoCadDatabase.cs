/*
 * Reads and writes AutoCAD project data through the GTDataBase singleton, which also serves the
 * system-environment rows for the GTAbstractAppDatabase base. The constructor copies the cached
 * projects into a list once, so lookups work on that snapshot and saves or deletes made here do
 * not update it. The project-env-add cache is kept as returned and is enumerated again on each
 * use. Writes to env-add settings reset the singleton's cache so that later reads reload it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database.Model.System;
using GARDENOR;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.AppStatus;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;


namespace Database.Model.Templates.System
{

    public class GTAutoCadDatabase : GTAbstractAppDatabase<IGTAcadSystemEnvs>
    {
        private readonly List<IGTAcadProject> _acadProjects;
        private readonly IEnumerable<GTTblProjectEnvAddDto> _tblProjectenvaddDto;


        public GTAutoCadDatabase()
        {
            _acadProjects = GTDataBase.GetInstance().GetCache<IGTAcadProject>().ToList();
            _tblProjectenvaddDto = GTDataBase.GetInstance().GetCache<GTTblProjectEnvAddDto>();
        }

        /// <summary>
        /// For a new project the name must be unused; otherwise no project other than projectId
        /// may hold it. Any failure reports the name as valid.
        /// </summary>
        public bool CheckProjectName(string prjName, bool isNew = false, long projectId = 0)
        {
            try
            {
                // For example, with project "A" (id 1), renaming project 1 to "A" passes, project
                // 2 to "A" fails, and a new "A" fails.
                return isNew ? _acadProjects.Where(x => x.ProjectName == prjName).ToList().Count == 0 :
                    _acadProjects.Where(x => x.ProjectName == prjName && x.ProjectId != projectId).ToList().Count == 0;
            }
            catch
            {
                return true;
            }
        }

        public void CopyProjectEnvSettings(long origProjectId, long copyProjectId)
        {
            // Each setting row of the original project becomes a new table row under
            // copyProjectId. Two settings on project 5 copied to 9 save two rows for 9, and
            // existing rows for 9 are left as they are.
            var envSettings = _tblProjectenvaddDto.Where(x => x.IntProjectId == origProjectId).ToList();
            foreach (var setting in envSettings)
            {
                var newSetting = new GTTblAutoCadProjectEnvAdd();
                newSetting.ProjectId = copyProjectId;
                newSetting.Param = setting.TxtParam;
                newSetting.ParamValue = setting.TxtParamValue;

                GTDataBase.GetInstance().Save(newSetting);
            }
        }


        /// <summary>
        /// Turns on groups for the new project and gives it every AutoCAD role association of the
        /// template. If the new project is not in the snapshot, the role associations are still
        /// copied.
        /// </summary>
        public void CopyProjectGroupSettings(long templateId, long newProjectId)
        {
            var projectWithNewGroups = GetProjectById(newProjectId);
            if (projectWithNewGroups != null)
            {
                projectWithNewGroups.UseGroups = GTYesNo.Yes;
                GTDataBase.GetInstance().Save<IGTAcadProject>(projectWithNewGroups);
            }

            // Filtering on the AutoCAD project type keeps the roles of other project types that
            // share the same id out of the copy.
            var templateGroups = GTDataBase.GetInstance().GetCache<GTRoleProjectDto>().Where(x =>
                x.ProjectId == templateId && x.ProjectType == GARDENOR.Shared.DApp.Generic.JalleMexType.AutoCad);

            List<GTRoleProjectAssoc> newProjectGroups = new List<GTRoleProjectAssoc>();
            // Select is lazy, so each association is built and then saved as the loop reaches it.
            foreach (var assoc in templateGroups.Select(templateGroup => new GTRoleProjectAssoc
                     {
                         ProjectId = newProjectId, RoleId = templateGroup.RoleId,
                         ProjectType = GARDENOR.Shared.DApp.Generic.JalleMexType.AutoCad
                     }))
            {
                GTDataBase.GetInstance().Save(assoc);
                newProjectGroups.Add(assoc);
            }
        }

        public override IGTSystemEnvs CreateNewSysEnv()
        {
            return new GTTblAcadSystemEnv().AsInterface();
        }

        public override IGTSystemEnvs CreatesSystemEnvs()
        {
            // Non-admin sessions get a merged environment built from a fresh empty row. Admin
            // sessions get the stored system environment with id 1.
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Admin)) return GetMergedSystemEnvs(new GTTblAcadSystemEnv().AsInterface());
            return GTDataBase.GetInstance().GetSystemEnv<IGTAcadSystemEnvs>(1);
        }


        /// <summary>
        /// Returns false instead of throwing if the delete or the cache reset fails. The reset
        /// makes later cache reads reload the deleted row's table.
        /// </summary>
        public bool DeletePrjEnvAddSetting(GTTblProjectEnvAddDto itemToDelete)
        {
            try
            {
                GTDataBase.GetInstance().Delete(GTAbstractDataBase.MapTo<GTTblProjectEnvAddDto, GTTblAutoCadProjectEnvAdd>(itemToDelete));
                ((IGTDataBaseRead)GTDataBase.GetInstance()).ResetCache<GTTblProjectEnvAddDto>(itemToDelete.GetType());

                return true;
            }
            catch
            {
                return false;
            }
        }

        public IGTAcadProject DeleteProjectById(long id)
        {
            // First throws if no project has this id. The deleted project stays in the snapshot
            // list and is returned.
            var projectToDelete = _acadProjects.First(x => x.ProjectId == id);
            GTDataBase.GetInstance().Delete(projectToDelete);

            return projectToDelete;
        }

        public IGTAcadProject? GetProjectById(long id)
        {
            try
            {
                // Find returns null when no project matches.
                return _acadProjects.Find(x => x.ProjectId == id);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return null;
            }
        }

        public List<IGTAcadProject> GetProjects()
        {
            try
            {
                // Returns the snapshot list itself, not a copy, so changes made by callers are
                // seen by this instance.
                return _acadProjects;
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                throw;
            }
        }


        public GTTblProjectEnvAddDto SavePrjEnvAddSetting(GTTblProjectEnvAddDto itemToSave)
        {
            // The DTO is mapped to a table row for saving, and the row returned by Save is mapped
            // back. The result therefore shows the stored row, not the input object.
            var saved = GTDataBase.GetInstance()
                .Save(GTAbstractDataBase.MapTo<GTTblProjectEnvAddDto, GTTblAutoCadProjectEnvAdd>(itemToSave));

            ((IGTDataBaseRead)GTDataBase.GetInstance()).ResetCache<GTTblProjectEnvAddDto>(itemToSave.GetType());
            return GTAbstractDataBase.MapTo<GTTblAutoCadProjectEnvAdd, GTTblProjectEnvAddDto>(saved);
        }
    }
}
