/*
 * Provides SolidWorks project data access on top of the shared GTDataBase singleton. The
 * constructor reads the project list and the project env-add settings from the singleton's caches,
 * and lookups, name checks and copies are served from those two fields. Saves and deletes go
 * straight to the singleton. Only the env-add save and delete reset a cache.
 * CopyProjectEnvSettings and CopyProjectGroupSettings each turn rows of a source project into new
 * rows keyed by a target project id.
 */
using Database.Model.System;
using GARDENOR;
using GARDENOR.Shared;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using System.Collections.Generic;
using System.Linq;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using AppStatus = Shared.AppStatus;

namespace Database.Model.Templates.System
{
    public class GTSolidWorksDatabase : GTAbstractAppDatabase<IGTSwxSystemEnvs>
    {
        /// <summary>
        /// Copied into a list once by ToList, so projects saved or deleted after construction are
        /// not seen by GetProjectById, CheckProjectName, DeleteProjectById or GetProjects.
        /// </summary>
        private readonly List<IGTSwxProject> _swxProjectDto;
        /// <summary>
        /// Kept as the enumerable returned by GetCache, without copying; each query here enumerates
        /// it again.
        /// </summary>
        private readonly IEnumerable<GTTblProjectEnvAddDto> _tblProjectenvaddDto;

        public GTSolidWorksDatabase()

        {
            _swxProjectDto = GTDataBase.GetInstance().GetCache<IGTSwxProject>().ToList();
            _tblProjectenvaddDto = GTDataBase.GetInstance().GetCache<GTTblProjectEnvAddDto>();
        }

        /// <summary>
        /// The role association is saved even when the project is not in the snapshot; only the
        /// UseGroups update is skipped then.
        /// </summary>
        public void AddProjectToProjectGroup(long id, long groupId)
        {
            var result2 = new GTRoleProjectAssoc()
            {
                ProjectId = id,
                RoleId = groupId,
                ProjectType = JalleMexType.SolidWorks
            };

            GTDataBase.GetInstance().Save(result2);

            var prjtemp = GetProjectById(id);

            if (prjtemp == null)
                return;

            prjtemp.UseGroups = GTYesNo.Yes;

            GTDataBase.GetInstance().Save(prjtemp);
        }

        /// <summary>
        /// For a new project the name must not appear at all. For an existing project it must not
        /// appear on another project than projectId. Example: if "A" is stored once, as project
        /// 1, isNew=false returns true for project 1 and false for project 2.
        /// </summary>
        public bool CheckProjectName(string prjName, bool isNew = false, long projectId = 0)
        {
            try
            {
                if (isNew)
                    return _swxProjectDto
                        .Where<IGTSwxProject>(x => x.ProjectName == prjName)
                        .ToList().Count == 0;
                else
                    return _swxProjectDto
                        .Where<IGTSwxProject>(x => x.ProjectName == prjName && x.ProjectId != projectId)
                        .ToList().Count == 0;
            }
            catch
            {
                // Any exception during the lookup is treated as the name being free.
                return true;
            }
        }

        /// <summary>
        /// For each env-add row of origProjectId, saves a new SolidWorks row with the same param
        /// and value under copyProjectId. If the source has no rows, nothing is saved.
        /// </summary>
        public void CopyProjectEnvSettings(long origProjectId, long copyProjectId)
        {
            var tempList = _tblProjectenvaddDto.Where(x => x.IntProjectId == origProjectId).ToList();

            foreach (GTTblProjectEnvAddDto currEnv in tempList)
            {
                GTDataBase.GetInstance().Save(
                    new GTTblSolidWorksProjectEnvAdd()
                    {
                        ProjectId = copyProjectId,
                        Param = currEnv.TxtParam,
                        ParamValue = currEnv.TxtParamValue
                    });
            }
        }

        /// <summary>
        /// UseGroups is set on the new project even when the template has no role associations.
        /// </summary>
        public void CopyProjectGroupSettings(long templateId, long newProjectId)
        {
            var newProject = GetProjectById(newProjectId);

            if (newProject != null)
            {
                newProject.UseGroups = GTYesNo.Yes;

                GTDataBase.GetInstance().Save(newProject);
            }

            // The ProjectType filter keeps role links of other project types that share the same
            // project id from being copied.
            var sqlTemlGroups = GTDataBase.GetInstance().GetCache<GTRoleProjectDto>()
                .Where(x => x.ProjectId == templateId && x.ProjectType == JalleMexType.SolidWorks);

            var result = new List<GTRoleProjectAssoc>();

            // Each template association becomes a new association for newProjectId with the same
            // RoleId, saved one by one.
            foreach (GTRoleProjectAssoc newTemlGroup in sqlTemlGroups.Select<GTRoleProjectDto, GTRoleProjectAssoc>(
                         (templateGroup) => new GTRoleProjectAssoc()
                         {
                             ProjectId = newProjectId,
                             RoleId = templateGroup.RoleId,
                             ProjectType = JalleMexType.SolidWorks
                         }))
            {
                GTDataBase.GetInstance().Save(newTemlGroup);

                result.Add(newTemlGroup);
            }
        }

        public override IGTSystemEnvs CreateNewSysEnv()
        {
            return new GTTblSwxSystemEnv().AsInterface();
        }

        public override IGTSystemEnvs CreatesSystemEnvs()
        {
            // In the admin state the stored system env with id 1 is returned as is. Otherwise a
            // fresh, empty env goes through GetMergedSystemEnvs.
            return GTGlobals.AppStatus.Contains(AppStatus.GTAppStates.Admin)
                ? GTDataBase.GetInstance().GetSystemEnv<IGTSwxSystemEnvs>(1)
                : GetMergedSystemEnvs(new GTTblSwxSystemEnv().AsInterface());
        }

        public bool DeletePrjEnvAddSetting(GTTblProjectEnvAddDto itemToDelete)
        {
            try
            {
                // The DTO is mapped to the SolidWorks entity type before deleting. The cache reset
                // afterwards makes later reads of the env-add cache reload. Any failure in either
                // step returns false.
                GTDataBase.GetInstance()
                    .Delete(GTAbstractDataBase.MapTo<GTTblProjectEnvAddDto, GTTblSolidWorksProjectEnvAdd>(itemToDelete));

                ((IGTDataBaseRead)GTDataBase.GetInstance()).ResetCache<GTTblProjectEnvAddDto>(itemToDelete.GetType());

                return true;
            }
            catch
            {
                return false;
            }
        }

        public IGTSwxProject DeleteProjectById(long id)
        {
            // First throws when no project in the snapshot has this id. The returned object is the
            // one that was deleted.
            var temp = _swxProjectDto.First(x => x.ProjectId == id);

            GTDataBase.GetInstance().Delete(temp);

            return temp;
        }

        public IEnumerable<GTTblProjectEnvAddDto> GetPrjEnvSettings(long prjId)
        {
            return _tblProjectenvaddDto.Where(x => x.IntProjectId == prjId);
        }

        public IGTSwxProject GetProjectById(long id)
        {
            try
            {
                // List.Find returns null when no project matches.
                return _swxProjectDto.Find(x => x.ProjectId == id);
            }
            catch (global::System.Exception ex)
            {
                Logger.Error(ex);

                return null;
            }
        }

        public List<IGTSwxProject> GetProjects()
        {
            try
            {
                return _swxProjectDto;
            }
            catch (global::System.Exception ex)
            {
                Logger.Debug(ex);
                throw;
            }
        }

        public GTTblProjectEnvAddDto SavePrjEnvAddSetting(GTTblProjectEnvAddDto itemToSave)
        {
            // The saved entity is mapped back to a DTO, so the caller gets the stored values
            // rather than its own input.
            var result = GTDataBase.GetInstance()
                .Save(GTAbstractDataBase.MapTo<GTTblProjectEnvAddDto, GTTblSolidWorksProjectEnvAdd>(itemToSave));

            ((IGTDataBaseRead)GTDataBase.GetInstance()).ResetCache<GTTblProjectEnvAddDto>(itemToSave.GetType());

            return GTAbstractDataBase.MapTo<GTTblSolidWorksProjectEnvAdd, GTTblProjectEnvAddDto>(result);
        }
    }
}
