/*
 * Manages the Inventor data of the app database: project records, extra per-project environment
 * settings, project-to-role access rows, and library entries (protein, project path and content
 * center) stored either per project or per system environment. The project list and the env-add
 * settings are read once from the GTDataBase singleton cache in the constructor. Library methods
 * query the cache on each call. SaveLib and DoDelete reset the cache after writing. A library
 * entry can be a copy of another entry through OriginalId. Saving or deleting the original through
 * SaveLibIncludingCopies or DeleteLib also updates or deletes its copies, and deletion asks the
 * user first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.System;
using Database.Model.Templates.System.Dto;
using GARDENOR;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;
using GARDENOR.Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using MahApps.Metro.Controls.Dialogs;
using Shared;
using Shared.AppStatus;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;

namespace Database.Model.Templates.System
{
    public class GTInventorDatabase : GTAbstractAppDatabase<IGTInvSystemEnvs>
    {
		/// <summary>
		/// Snapshot list made with ToList at construction; no method here adds to it or removes
		/// from it, so projects saved or deleted afterwards do not change CheckProjectName or
		/// GetProjectById results for this instance.
		/// </summary>
		private readonly List<IGTInvProject> _invProjectDto;
		/// <summary>
		/// Kept as returned by GetCache, without ToList, so each query enumerates that object when
		/// it runs.
		/// </summary>
		private readonly IEnumerable<GTTblProjectEnvAddDto> _tblProjectenvaddDto;
		
		public GTInventorDatabase()
		{
            _invProjectDto = GTDataBase.GetInstance().GetCache<IGTInvProject>().ToList();
            _tblProjectenvaddDto =GTDataBase.GetInstance().GetCache<GTTblProjectEnvAddDto>();
		}

        /// <summary>
        /// Saves the role association before looking up the project, so the association row is
        /// written even when the project id is not in the snapshot; only an existing project gets
        /// UseGroups set.
        /// </summary>
        public void AddProjectToProjectGroup(long id, long groupId)
        {
	        var roleProjectAssoc = new GTRoleProjectAssoc
	        {
		        ProjectId = id,
		        RoleId = groupId,
		        ProjectType = JalleMexType.Inventor
	        };
	        GTDataBase.GetInstance().Save(roleProjectAssoc);

	        var prj = GetProjectById(id);
	        if (prj == null)
		        return;

	        prj.UseGroups = GTYesNo.Yes;
	        
	        GTDataBase.GetInstance().Save(prj);
        }
        
        /// <summary>
        /// For a new project the name must not exist yet. For an existing project no other project
        /// than projectId may hold it. If the lookup throws, the name is accepted.
        /// </summary>
        public bool CheckProjectName(string prjName, bool isNew = false, long projectId = 0)
        {
	        try
	        {
		        if (isNew)
		        {
			        var prj = _invProjectDto.Where(x => x.ProjectName == prjName).ToList();

			        return prj.Count ==0;
		        }
		        else
		        {
			        // Comparison is exact and case-sensitive. Example: project "A" has id 5;
			        // checking "A" with projectId 5 finds no other holder and returns true, with
			        // projectId 7 it returns false.
			        var prj = _invProjectDto.Where(x => x.ProjectName == prjName && x.ProjectId != projectId).ToList();

			        return prj.Count ==0;
		        }
		    }
	        catch
	        {
		        return true;
	        }
        }

        /// <summary>
        /// Reads the template's entries (UsageType Project, UsageId templateId), turns each into a
        /// copy for prjId and saves it: protein entries for Appearance and Physical, path entries
        /// for four types, then content center entries.
        /// </summary>
        public void CopyPrjLibEntries(long prjId, long templateId)
        {
	        CopyPrjProteinLibs(prjId, templateId, GTInvLibType.Appearance);
	        CopyPrjProteinLibs(prjId, templateId, GTInvLibType.Physical);

	        CopyPrjProjectPathLibs(prjId, templateId, GTInvLibType.Library);
	        CopyPrjProjectPathLibs(prjId, templateId, GTInvLibType.Workgroup);
	        CopyPrjProjectPathLibs(prjId, templateId, GTInvLibType.Workspace);
	        CopyPrjProjectPathLibs(prjId, templateId, GTInvLibType.FrequentlyUsedFolder);

	        var contCenterLibs = GetLibEntriesAsList<GTTblInvContentCenterLibDto>(templateId, GTUsageType.Project, GTInvLibType.ContentCenter);
	        foreach (var libContCenter in contCenterLibs.Select(l => l.Copy(prjId) as GTTblInvContentCenterLibDto)) 
		        SaveLib<GTTblInvContentCenterLibDto, GTTblInvContentCenterLib>(libContCenter);
        }

        /// <summary>
        /// Writes a new row per setting of the original project, read from the constructor-time
        /// source; the cache is not reset here.
        /// </summary>
        public void CopyProjectEnvSettings(long origProjectId, long copyProjectId)
        {
	        var settings = _tblProjectenvaddDto.Where(x => x.IntProjectId == origProjectId).ToList();
	        foreach (var projectEnvAddDto in settings)
	        {
		        var newSetting = new GTTblInventorProjectEnvAdd
		        {
			        ProjectId = copyProjectId,
			        Param = projectEnvAddDto.TxtParam,
			        ParamValue = projectEnvAddDto.TxtParamValue
		        };
		        GTDataBase.GetInstance().Save(newSetting);
	        }
        }

        /// <summary>
        /// Sets UseGroups on the new project even when the template has no access rows, then gives
        /// the new project one Inventor role row per template role.
        /// </summary>
        public void CopyProjectGroupSettings(long templateId, long newProjectId)
        {
	        var prj = GetProjectById(newProjectId);
	        if (prj != null)
	        {
		        prj.UseGroups = GTYesNo.Yes;
		        GTDataBase.GetInstance().Save(prj);
	        }

	        var accessInformation = GTDataBase.GetInstance().GetCache<GTRoleProjectDto>().Where(x => x.ProjectId == templateId && x.ProjectType == JalleMexType.Inventor);
	        var newAccessInfos = new List<GTRoleProjectAssoc>();
	        foreach (var newAccessInfo in accessInformation.Select(templateGroup => new GTRoleProjectAssoc
	        {
		        ProjectId = newProjectId,
		        RoleId = templateGroup.RoleId,
		        ProjectType = JalleMexType.Inventor
	        }))
	        {
		        GTDataBase.GetInstance().Save(newAccessInfo);
		        newAccessInfos.Add(newAccessInfo);
	        }
        }

        public override IGTSystemEnvs CreateNewSysEnv()
        {
	        return new GTTblInvSystemEnv().AsInterface();
        }


        /// <summary>
        /// Admin status gets the stored environment with id 1 as is; everyone else gets a fresh
        /// environment passed through the base class merge.
        /// </summary>
        public override IGTSystemEnvs CreatesSystemEnvs()
        {
	        if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
		        return GTDataBase.GetInstance().GetSystemEnv<IGTInvSystemEnvs>(1);

	        return GetMergedSystemEnvs(new GTTblInvSystemEnv().AsInterface());
        }

        /// <summary>
        /// With no copies the element is deleted at once. Otherwise deletion happens only in the
        /// dialog callback: Yes deletes every copy, No detaches the copies by clearing OriginalId
        /// and saving them. In both cases the original is deleted afterwards and a reload message
        /// with no usage id is sent.
        /// </summary>
        public void DeleteLib<D, E>(D element)
	        where D : class, IGTInvLibDto
	        where E : class, IGTInvLibEntity
        {
	        var copies = GTDataBase.GetInstance().GetCache<D>().Where(x => x.OriginalId == element.Id).ToList();

	        if (!copies.Any())
	        {
		        DoDelete<D, E>(element);
		        return;
	        }
	        
	        var msg = new GTAskUserMessage("Dialog_Inv_Delete_LibCopy", "Dialog_Inv_Delete_LibCopy_Message",
		        MessageDialogStyle.AffirmativeAndNegative, ret =>
		        {
			        if (ret == MessageDialogResult.Affirmative)
			        {
				        foreach (var copy in copies)
				        {
					        DoDelete<D, E>(copy);
				        }
			        }
			        else
			        {
				        foreach (var copy in copies)
				        {
					        copy.OriginalId = null;
					        SaveLib<D,E>(copy);
				        }
			        }
			        
			        DoDelete<D, E>(element);

			        GTMessenger.Send(new GTInvLibReloadMessage(element.LibType, null));
		        }, GTAskUserMessage.YesNoDialogSettings);
	        
	        GTMessenger.Send(msg);
        }

        /// <summary>
        /// Maps the DTO to its entity for deletion and resets that cache by the item's runtime
        /// type; any exception yields false.
        /// </summary>
        public bool DeletePrjEnvAddSetting(GTTblProjectEnvAddDto itemToDelete)
        {
	        try
	        {
		        var dto = itemToDelete.MapTo<GTTblProjectEnvAddDto, GTTblInventorProjectEnvAdd>();
		        GTDataBase.GetInstance().Delete(dto);
		        GTDataBase.GetInstance().ResetCache<GTTblProjectEnvAddDto>(itemToDelete.GetType());
		        return true;
	        }
	        catch
	        {
		        return false;
	        }
        }

        /// <summary>
        /// Removes every project-usage entry of the three library kinds for the id, whatever its
        /// LibType; no cache reset is done here.
        /// </summary>
        public void DeletePrjLibEntries(long id)
        {
	        var libToDelete = GTDataBase.GetInstance().GetCache<GTTblInvProteinLibDto>().Where(x => x.UsageId == id && x.UsageType == GTUsageType.Project);
	        foreach (var gtTblInvProteinLibDto in libToDelete)
	        {
		        GTDataBase.GetInstance().Delete(gtTblInvProteinLibDto.MapTo<GTTblInvProteinLibDto, GTTblInvProteinLib>());
	        }

	        var pathLibToDelete = GTDataBase.GetInstance().GetCache<GTTblInvProjectPathLibDto>().Where(x => x.UsageId == id && x.UsageType == GTUsageType.Project);
	        foreach (var gtTblInvPathLibDto in pathLibToDelete)
	        {
		        GTDataBase.GetInstance().Delete(gtTblInvPathLibDto.MapTo<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>());
	        }

	        var ccLibToDelete = GTDataBase.GetInstance().GetCache<GTTblInvContentCenterLibDto>().Where(x => x.UsageId == id && x.UsageType == GTUsageType.Project);
	        foreach (var ccLib in ccLibToDelete)
	        {
		        GTDataBase.GetInstance().Delete(ccLib.MapTo<GTTblInvContentCenterLibDto, GTTblInvContentCenterLib>());
	        }
        }

        /// <summary>
        /// First throws when the id is not in the snapshot. The project row is deleted before its
        /// library entries, and the returned object is the deleted project.
        /// </summary>
        public IGTInvProject DeleteProjectById(long id)
        {
	        var project = _invProjectDto.First(x => x.ProjectId == id);
            GTDataBase.GetInstance().Delete(project);

            DeletePrjLibEntries(id);

            return project;
		}

        public IEnumerable<D> GetLibEntriesAsList<D>(long id, GTUsageType type, GTInvLibType libType)
	        where D : class, IGTInvLibDto
        {
	        return GTDataBase.GetInstance().GetCache<D>().Where(x => x.UsageId == id && x.UsageType == type && x.LibType == libType).ToList();
        }

        /// <summary>
        /// Returns the first non-empty level without merging levels. The order is the project, the
        /// current machine's computer group, the current user's group, the current units, and
        /// finally system environment 1. Example: project and computer group have none and the user
        /// group has two entries, so those two are returned.
        /// </summary>
        public IEnumerable<D> GetMergedLibEntries<D>(long prjId, GTInvLibType libType)
	        where D : class, IGTInvLibDto
        {
	        var libs = GTDataBase.GetInstance().GetCache<D>().Where(x => x.UsageId == prjId && x.UsageType == GTUsageType.Project && x.LibType == libType).ToList();

	        if (libs.Any())
		        return libs;

	        var computergroup = GTDataBase.GetInstance().GetComputerGroupForCurrentMachine();
	        if (computergroup != null)
	        {
		        libs = GTDataBase.GetInstance().GetCache<D>().Where(x => x.UsageId == computergroup.IntSystemEnvId && x.UsageType == GTUsageType.AppTypeEnvs && x.LibType == libType).ToList();
		        if (libs.Any())
			        return libs;
	        }
	        
	        var usergroup = GTDataBase.GetInstance().GetUserGroupForCurrentUser();
	        if (usergroup != null)
	        {
		        libs = GTDataBase.GetInstance().GetCache<D>().Where(x => x.UsageId == usergroup.IntSystemEnvId && x.UsageType == GTUsageType.AppTypeEnvs && x.LibType == libType).ToList();
		        if (libs.Any())
			        return libs;
	        }

	        
	        // Units without a system environment id become 0 and are dropped. The list is
	        // reversed, so the last unit in CurrentUnits is checked first.
	        List<long> units = GTAbstractGlobals.CurrentUnits.Select(x => x.Unit.IntSysEnvId.GetValueOrDefault()).Where(x => x != 0).ToList();
	        units.Reverse();
	        foreach (var id in units)
	        {
		        libs = GTDataBase.GetInstance().GetCache<D>().Where(x => x.UsageId == id && x.UsageType == GTUsageType.AppTypeEnvs && x.LibType == libType).ToList();
		        if (libs.Any())
			        return libs;
	        }


	        // Final fallback to environment 1, the same id admins read in CreatesSystemEnvs; it
	        // may return an empty list.
	        return GTDataBase.GetInstance().GetCache<D>().Where(x => x.UsageId == 1 && x.UsageType == GTUsageType.AppTypeEnvs && x.LibType == libType).ToList();
        }

        /// <summary>
        /// Returns a deferred query, so the filter runs when the caller enumerates it.
        /// </summary>
        public IEnumerable<GTTblProjectEnvAddDto> GetPrjEnvSettings(long prjId)
        {
	        var list = _tblProjectenvaddDto.Where(x => x.IntProjectId == prjId);

	        return list;
		}

        /// <summary>
        /// Find returns null for an unknown id; callers such as AddProjectToProjectGroup rely on
        /// that null check.
        /// </summary>
        public IGTInvProject GetProjectById(long id)
        {
	        IGTInvProject ret;
	        try
	        {
		        ret = _invProjectDto.Find(x => x.ProjectId == id);
			}
	        catch (Exception exception)
	        {
		        Logger.Error(exception);
		        ret = null;
	        }

	        return ret;
        }

        /// <summary>
        /// Hands out the field itself, not a copy, so a caller that changes the list changes what
        /// this instance looks up.
        /// </summary>
        public List<IGTInvProject> GetProjects()
        {
	        try
	        {
		        return _invProjectDto;

	        }
	        catch (Exception exception)
	        {
		        Logger.Debug(exception);
		        throw;
	        }
        }

        /// <summary>
        /// Reuses the Id of the existing Workspace entry for sysEnvId and the same usage type, so
        /// SaveLib updates that row. If none exists, First throws, the exception is swallowed and
        /// dto keeps its own Id; with Id 0 SaveLib then inserts a new row.
        /// </summary>
        public void OverwriteWorkspace(long sysEnvId, GTTblInvProjectPathLibDto dto)
        {
	        try
	        {
		        var old = GTDataBase.GetInstance().GetCache<GTTblInvProjectPathLibDto>()
			        .First(x => x.PathType == GTInvLibType.Workspace && x.UsageId == sysEnvId && x.UsageType == dto.UsageType);
		        dto.Id = old.Id;
	        }
	        catch
	        {
	        }

	        SaveLib<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>(dto);
        }

        /// <summary>
        /// An Id of 0 first saves an empty E created by reflection and resets the cache, then fills
        /// that row. Otherwise the cached DTO with the same Id is mapped to E. If no entity
        /// results, the element is returned unsaved. Example: a new element with Id 0 becomes a
        /// saved row, and element.Id is set to that row's id.
        /// </summary>
        public D SaveLib<D, E>(D element)
	        where D : class, IGTInvLibDto
	        where E : class, IGTInvLibEntity
        {
	        E entity;
            if (element.Id == 0)
	        {
		        entity = (E)Activator.CreateInstance(typeof(E));
		        GTDataBase.GetInstance().Save(entity);
		        GTDataBase.GetInstance().ResetCache<D>(typeof(D));
	        }
	        else
	        {
		        var cached = GTDataBase.GetInstance().GetCache<D>().FirstOrDefault(x => x.Id == element.Id);
		        entity = cached.MapTo<D, E>();
	        }

	        if (entity == null)
		        return element;

	        entity.SetProps(element);
	        // Usage and origin fields are assigned explicitly after SetProps, so they always come
	        // from element.
	        entity.UsageId = element.UsageId;
	        entity.UsageType = element.UsageType;
	        entity.OriginalId = element.OriginalId;
	        GTDataBase.GetInstance().Save(entity);

	        GTDataBase.GetInstance().ResetCache<D>(typeof(D));

	        element.Id = entity.Id;
	        return element;

        }

        /// <summary>
        /// Copies are the entries whose OriginalId equals element.Id. Each copy takes the
        /// changeable values of element and is saved, one reload message is sent per distinct
        /// UsageId, and the original is saved last.
        /// </summary>
        public D SaveLibIncludingCopies<D, E>(D element) 
	        where D : class, IGTInvLibDto
	        where E : class, IGTInvLibEntity
        {
	        var copies = GTDataBase.GetInstance().GetCache<D>().Where(x => x.OriginalId == element.Id).ToList();

	        if (copies.Any())
	        {
		        foreach (var copy in copies)
		        {
			        copy.ResetChangeableValues(element);
			        SaveLib<D,E>(copy);
		        }

		        foreach (var id in copies.Select(x => x.UsageId).Distinct())
		        {
			        GTMessenger.Send(new GTInvLibReloadMessage(element.LibType, id));
		        }
	        }

	        return SaveLib<D, E>(element);
        }


        /// <summary>
        /// Returns the saved entity mapped back to a DTO, so the caller gets values set on save.
        /// </summary>
        public GTTblProjectEnvAddDto SavePrjEnvAddSetting(GTTblProjectEnvAddDto itemToSave)
        {
	        var entry = GTDataBase.GetInstance().Save(itemToSave.MapTo<GTTblProjectEnvAddDto, GTTblInventorProjectEnvAdd>());
	        GTDataBase.GetInstance().ResetCache<GTTblProjectEnvAddDto>(itemToSave.GetType());
	        return entry.MapTo<GTTblInventorProjectEnvAdd, GTTblProjectEnvAddDto>();
		}

        private void CopyPrjProjectPathLibs(long prjId, long templateId, GTInvLibType pathType)
        {
	        var pathLibs = GetLibEntriesAsList<GTTblInvProjectPathLibDto>(templateId, GTUsageType.Project, pathType);
	        foreach (var libPath in pathLibs.Select(l => l.Copy(prjId) as GTTblInvProjectPathLibDto)) 
		        SaveLib<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>(libPath);
        }

        private void CopyPrjProteinLibs(long prjId, long templateId, GTInvLibType proteinLibType)
        {
	        var proteinLibs = GetLibEntriesAsList<GTTblInvProteinLibDto>(templateId, GTUsageType.Project, proteinLibType);
	        foreach (var libProtein in proteinLibs.Select(l => l.Copy(prjId) as GTTblInvProteinLibDto))
		        SaveLib<GTTblInvProteinLibDto, GTTblInvProteinLib>(libProtein);
        }

        /// <summary>
        /// Resets the cache keyed by the element's runtime type, as DeletePrjEnvAddSetting does.
        /// </summary>
        private void DoDelete<D, E>(D element)
	        where D : class, IGTInvLibDto
	        where E : class, IGTInvLibEntity
        {
	        GTDataBase.GetInstance().Delete(element.MapTo<D, E>());
	        GTDataBase.GetInstance().ResetCache<D>(element.GetType());
        }

    }
}
