/*
 * Reads and writes CED projects and their additional environment settings, and supplies the CED
 * system environment. The constructor takes the project cache of the GTDataBase singleton and
 * copies it into a list, which every project lookup, name check and delete searches. Save and
 * delete methods map DTOs to table entities, write them through GTDataBase and then reset the
 * matching cache. The copied project list is not refreshed, so only a new instance sees projects
 * saved or deleted later.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using App_CED.DApp.CoCreate.Enum;

using Database;
using Database.Model.System;
using Database.Model.Templates.System;

using GARDENOR;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;

using Shared.DB.Model;
using Shared.Enums;

using GTDataBase = GARDENOR.Shared.DB.GTDataBase;

#endregion

namespace App_CED.Database
{
    internal class GTCedDatabase : GTAbstractAppDatabase<IGTCedSystemEnvs>
    {
        /// <summary>
        /// Copied once with ToList in the constructor, so it keeps the projects present at that
        /// moment.
        /// </summary>
        private readonly List<GTTblCedProjectDTO> _cedProjectDto;
        /// <summary>
        /// Kept as GetCache returns it, without ToList, and filtered by project id only when
        /// settings are copied.
        /// </summary>
        private readonly IEnumerable<GTTblProjectEnvAddDto> _tblProjectenvaddDto;

        public GTCedDatabase()
        {
            _cedProjectDto = GTDataBase.GetInstance().GetCache<GTTblCedProjectDTO>().ToList();
            _tblProjectenvaddDto = GTDataBase.GetInstance().GetCache<GTTblProjectEnvAddDto>();
        }

        /// <summary>
        /// Returns true when the name is free for the type. Example: for a stored project Id 5
        /// named "A", checking "A" with isNew false and projectId 5 gives true, but with isNew true
        /// it gives false.
        /// </summary>
        public bool CheckProjectName(string prjName, GTCedType type, bool isNew = false, long projectId = 0)
        {
            bool result;
            try
            {
                // A new project needs a unique name per type; an existing one, projectId, may
                // match only itself.
                result = isNew ?
                    _cedProjectDto.Where(x => x.Name == prjName && x.Type == type).ToList().Count == 0 :
                    _cedProjectDto.Where(x => x.Name == prjName && x.Type == type && x.Id != projectId).ToList().Count == 0;
            }
            catch
            {
                // Any exception during the check counts as the name being free.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Writes one new GTTblCedProjectEnvAdd per setting of the original project, keeping its
        /// parameter and value under copyProjectId.
        /// </summary>
        public void CopyProjectEnvSettings(long origProjectId, long copyProjectId)
        {
            var tblProjectEnvAdd = _tblProjectenvaddDto.Where(x => x.IntProjectId == origProjectId).ToList();
            foreach (GTTblProjectEnvAddDto envAddDto in tblProjectEnvAdd)
            {
                GTDataBase.GetInstance().Save(new GTTblCedProjectEnvAdd
                {
                    CedProjectId = copyProjectId,
                    Param = envAddDto.TxtParam,
                    ParamValue = envAddDto.TxtParamValue
                });
            }
        }

        public override IGTSystemEnvs CreateNewSysEnv()
        {
            return new GTTblCedSystemEnv().AsInterface();
        }

        /// <summary>
        /// In Admin state the stored environment with id 1 is loaded; otherwise a fresh CED
        /// environment is merged with the standard environments.
        /// </summary>
        public override IGTSystemEnvs CreatesSystemEnvs()
        {
            if (GTGlobals.AppStatus.Contains(Shared.AppStatus.GTAppStates.Admin))
                return GTDataBase.GetInstance().GetSystemEnv<IGTCedSystemEnvs>(1L);

            return GetMergedSystemEnvs(new GTTblCedSystemEnv().AsInterface());
        }


        /// <summary>
        /// Deletes the mapped table entity, then resets the cache; any exception gives false.
        /// </summary>
        public bool DeletePrjEnvAddSetting(GTTblProjectEnvAddDto itemToDelete)
        {
            try
            {
                GTDataBase.GetInstance().Delete(GTAbstractDataBase.MapTo<GTTblProjectEnvAddDto, GTTblCedProjectEnvAdd>(itemToDelete));
                ((IGTDataBaseRead)GTDataBase.GetInstance()).ResetCache<GTTblProjectEnvAddDto>(itemToDelete.GetType());
                return true;
            }
            catch
            {
                return false;
            }
        }

        public GTTblCedProjectDTO DeleteProjectById(long id)
        {
            // First throws InvalidOperationException when no project has this id; the deleted DTO
            // is returned and still remains in the copied list.
            var projectToDelete = _cedProjectDto.First(x => x.Id == id);
            GTDataBase.GetInstance().Delete(GTAbstractDataBase.MapTo<GTTblCedProjectDTO, GTTblCedProject>(projectToDelete));
            ((IGTDataBaseRead)GTDataBase.GetInstance()).ResetCache<GTTblCedProjectDTO>(projectToDelete.GetType());
            return projectToDelete;
        }

        public GTTblCedProjectDTO GetProjectById(long id)
        {
            GTTblCedProjectDTO returnValue;
            try
            {
                // Find returns null for an unknown id without reaching the catch.
                returnValue = _cedProjectDto.Find(x => x.Id == id);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                returnValue = null;
            }

            return returnValue;
        }

        public List<GTTblCedProjectDTO> GetProjects()
        {
            try
            {
                return _cedProjectDto;
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                throw;
            }
        }

        public GTTblProjectEnvAddDto SavePrjEnvAddSetting(GTTblProjectEnvAddDto itemToSave)
        {
            // The caller receives what Save returned, mapped back to a DTO, rather than its own
            // input.
            var result = GTDataBase.GetInstance().Save(GTAbstractDataBase.MapTo<GTTblProjectEnvAddDto, GTTblCedProjectEnvAdd>(itemToSave));
            ((IGTDataBaseRead)GTDataBase.GetInstance()).ResetCache<GTTblProjectEnvAddDto>(itemToSave.GetType());
            return GTAbstractDataBase.MapTo<GTTblCedProjectEnvAdd, GTTblProjectEnvAddDto>(result);
        }

        public GTTblCedProjectDTO SaveProject(GTTblCedProjectDTO itemToSave)
        {
            // The cache is reset after the save, but the list copied in the constructor keeps its
            // old rows.
            var result = GTDataBase.GetInstance().Save(GTAbstractDataBase.MapTo<GTTblCedProjectDTO, GTTblCedProject>(itemToSave));
            ((IGTDataBaseRead)GTDataBase.GetInstance()).ResetCache<GTTblCedProjectDTO>(itemToSave.GetType());
            return GTAbstractDataBase.MapTo<GTTblCedProject, GTTblCedProjectDTO>(result);
        }
    }
}
