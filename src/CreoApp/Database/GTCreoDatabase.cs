/*
 * Wraps the shared GTDataBase singleton for the Creo application: projects, psf license keys,
 * license servers, per-project environment additions and the rows that tie psf keys to projects or
 * groups. The constructor takes one snapshot of several caches into fields, and most reads here
 * answer from those fields. Each save or delete goes straight to GTDataBase and then resets the
 * matching cache, but the fields taken in the constructor are not refilled, so a fresh
 * GTCreoDatabase is needed to see the changes.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Database;
using GARDENOR;
using Shared;
using Shared.AppStatus;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Database.Model.System;
using Database.Model.Templates.System;

using Shared.DB.Enums;
using Shared.DB.Model;
using FluentMigrator.Runner.Generators.SQLite;
using Logger = NLog.Logger;
namespace CreoApp.Database
{
	public class GTCreoDatabase : GTAbstractAppDatabase<IGTCreoSystemEnvs>
	{
		/// <summary>
		/// ToList copies the cache into a list of its own, so this list keeps the contents from
		/// construction time even after the cache is reset.
		/// </summary>
		private readonly List<GTCreoProjectDto> _creoProjectDto;
		/// <summary>
		/// Kept as the sequence GetCache returned, without a copy. Its rows link a psf key
		/// (PsfKeyId) to a project or group id (UserId) under an AccessType.
		/// </summary>
		private readonly IEnumerable<GTPsfFileAggregationEntity> _psfFileGroupAggregationDto;
		private readonly List<GTCreoLicFilesDto> _tblCreoLicFilesDto;
		private readonly List<GTCreoLicServerDto> _tblCreoLicServerDto;
		private readonly IEnumerable<GTTblProjectEnvAddDto> _tblProjectenvaddDto;

		public GTCreoDatabase()
		{
			_creoProjectDto = GTDataBase.GetInstance().GetCache<GTCreoProjectDto>().ToList();
			_psfFileGroupAggregationDto = GTDataBase.GetInstance().GetCache<GTPsfFileAggregationEntity>();
			_tblCreoLicFilesDto = GTDataBase.GetInstance().GetCache<GTCreoLicFilesDto>().ToList();
			_tblCreoLicServerDto = GTDataBase.GetInstance().GetCache<GTCreoLicServerDto>().ToList();

			_tblProjectenvaddDto = GTDataBase.GetInstance().GetCache<GTTblProjectEnvAddDto>();
		}

		/// <summary>
		/// Hides the base member with new, so the call must be made through a GTCreoDatabase
		/// reference to reach this body. The access type comes from the DTO's Type.
		/// </summary>
		public new void AddPsfToGroup(GTPsfKeyUsageDto psfKeyUsageDto)
		{
			var PsfFileAggregationEntity = new GTPsfFileAggregationEntity
			{
				PsfKeyId = psfKeyUsageDto.KeyId,
				UserId = psfKeyUsageDto.UserId,
				AccessType = psfKeyUsageDto.Type
			};

			GTDataBase.GetInstance().Save(PsfFileAggregationEntity);
			// Resetting the cache after the save lets later GetCache calls and later instances see
			// the new row.
			GTDataBase.GetInstance().ResetCache<GTPsfFileAggregationEntity>(PsfFileAggregationEntity.GetType());
		}

		/// <summary>
		/// Same as AddPsfToGroup, except that AccessType is always Project, whatever Type the DTO
		/// holds.
		/// </summary>
		public new void AddPsfToProject(GTPsfKeyUsageDto psfKeyUsageDto)
		{
			var PsfFileAggregationEntity = new GTPsfFileAggregationEntity
			{
				PsfKeyId = psfKeyUsageDto.KeyId,
				UserId = psfKeyUsageDto.UserId,
				AccessType = GTAccessGroupType.Project
			};


			GTDataBase.GetInstance().Save(PsfFileAggregationEntity);
			GTDataBase.GetInstance().ResetCache<GTPsfFileAggregationEntity>(PsfFileAggregationEntity.GetType());
		}

		/// <summary>
		/// With isNew set, the name must not exist yet. Otherwise no project other than the one
		/// being edited, projectId, may hold it. Any exception counts as a valid name.
		/// </summary>
		public bool CheckProjectName(string prjName, bool isNew = false, long projectId = 0)
		{
			try
			{
				if (isNew)
				{
					// Names are compared with string ==, which is ordinal and case-sensitive, so
					// "Alpha" does not clash with an existing "alpha".
					return _creoProjectDto.Where(x => x.TxtProjectName == prjName).ToList().Count == 0;
				}
				else
				{
					// The existing project itself may hold the name.
					return _creoProjectDto.Where(x => x.TxtProjectName == prjName && x.IntProjectId != projectId).ToList().Count == 0;
				}
			}
			catch (Exception)
			{
				return true;
			}
		}

		public void CopyProjectEnvSettings(long origProjectId, long copyProjectId)
		{
			// Reads the constructor snapshot, so rows added for origProjectId after this instance
			// was built are not copied.
			var envSettings = _tblProjectenvaddDto.Where(x => x.IntProjectId == origProjectId).ToList();
			foreach (var item in envSettings)
			{
				// Each copy is a new entity that takes only the parameter and value, with
				// IntProjectId set to the target project.
				GTDataBase.GetInstance().Save(new GTTblProjectEnvAdd
				{
					IntProjectId = copyProjectId,
					TxtParam = item.TxtParam,
					TxtParamValue = item.TxtParamValue
				});
			}
			// Reset once after the loop rather than after every save.
			GTDataBase.GetInstance().ResetCache<GTTblProjectEnvAddDto>(typeof(GTTblProjectEnvAddDto));
		}

		public void CopyProjectPsfSettings(long origProjectId, long copyProjectId, GTAccessGroupType accessType)
		{
			try
			{
				// For rows of this access type, UserId holds the project id. For example, copying
				// project 5 to project 9 turns each (key, 5) row into a new (key, 9) row.
				var psfKeyUsage = _psfFileGroupAggregationDto.Where(x => x.AccessType == accessType
				&& x.UserId == origProjectId);

				foreach (GTPsfFileAggregationEntity item in psfKeyUsage)
				{
					GTDataBase.GetInstance().Save(new GTPsfFileAggregationEntity
					{
						AccessType = accessType,
						PsfKeyId = item.PsfKeyId,
						UserId = copyProjectId
					});
				}
				// If a save throws, the loop stops and this reset is skipped. The empty catch then
				// returns normally, and any rows already saved stay in the database.
				GTDataBase.GetInstance().ResetCache<GTPsfFileAggregationEntity>(typeof(GTPsfFileAggregationEntity));
			}
			catch { }
		}

		public GTCreoLicServerDto CreateCreoLicServer()
		{
			// Saves a row with the placeholder name and an empty server, which the user is
			// expected to edit through UpdateCreoLicServer.
			var newItem = new GTTblCreoLicServer()
			{
				Locked = 0,
				Comment = String.Empty,
				DisplayName = "New Creo License Server",
				CreoLicServer = "",
				BackupBehavior = 0,
				Behavior = 0,
				IsBackup = 0
			};
			GTDataBase.GetInstance().Save(newItem);
			// The DTO is mapped from the entity after Save, so it carries whatever Save set on
			// that entity.
			var param = GTAbstractDataBase.MapTo<GTTblCreoLicServer, GTCreoLicServerDto>(newItem);
			GTDataBase.GetInstance().ResetCache<GTCreoLicServerDto>(param.GetType());
			return param;
		}

		public override IGTSystemEnvs CreateNewSysEnv()
		{
			return new GTTblCreoSystemEnv().AsInterface();
		}

		public GTCreoLicFilesDto CreatePsfKey()
		{
			var newItem = new GTTblCreoLicFiles()
			{
				Locked = 0,
				Comment = String.Empty,
				DisplayName = "New psf key",
				PsfKeyName = "parametric.psf"
			};
			GTDataBase.GetInstance().Save(newItem);
			var param = GTAbstractDataBase.MapTo<GTTblCreoLicFiles, GTCreoLicFilesDto>(newItem);
			GTDataBase.GetInstance().ResetCache<GTCreoLicFilesDto>(param.GetType());
			return param;
		}

		public override IGTSystemEnvs CreatesSystemEnvs()
		{
			// Admin sessions get the stored system environment with key 1L directly. All other
			// sessions get GetMergedSystemEnvs applied to a new, empty Creo environment.
			if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
				return GTDataBase.GetInstance().GetSystemEnv<IGTCreoSystemEnvs>(1L);

			return GetMergedSystemEnvs(new GTTblCreoSystemEnv().AsInterface());
		}

		public void DeleteCreoLicServer(GTCreoLicServerDto key)
		{
			try
			{
				// Failures in mapping, deleting or resetting are logged at Debug level and
				// swallowed, so the caller cannot tell whether the server was removed.
				var item = GTAbstractDataBase.MapTo<GTCreoLicServerDto, GTTblCreoLicServer>(key);
				GTDataBase.GetInstance().Delete(item);
				GTDataBase.GetInstance().ResetCache<GTCreoLicServerDto>(key.GetType());
			}
			catch (Exception ex)
			{
				Logger.Debug(ex);
			}
		}

		public bool DeletePrjEnvAddSetting(GTTblProjectEnvAddDto itemToDelete)
		{
			GTDataBase.GetInstance().Delete(GTAbstractDataBase.MapTo<GTTblProjectEnvAddDto, GTTblProjectEnvAdd>(itemToDelete));
			GTDataBase.GetInstance().ResetCache<GTTblProjectEnvAddDto>(itemToDelete.GetType());
			return true;
		}

		public GTCreoProjectDto DeleteProjectById(long id)
		{
			// First throws when no project has this id, and nothing here catches it. On success,
			// the DTO of the deleted project is returned.
			var project = _creoProjectDto.First(x => x.IntProjectId == id);
			GTDataBase.GetInstance().Delete(GTAbstractDataBase.MapTo<GTCreoProjectDto, GTTblProject>(project));
			GTDataBase.GetInstance().ResetCache<GTCreoProjectDto>(project.GetType());
			return project;
		}

		public GTCreoProjectDto DeleteProjectByName(string projectName)
		{
			// Matches on TxtProjectName and throws the same way as DeleteProjectById when no
			// project matches.
			var project = _creoProjectDto.First(x => x.TxtProjectName == projectName);
			GTDataBase.GetInstance().Delete(GTAbstractDataBase.MapTo<GTCreoProjectDto, GTTblProject>(project));
			GTDataBase.GetInstance().ResetCache<GTCreoProjectDto>(project.GetType());
			return project;
		}

		public void DeletePsfKey(GTCreoLicFilesDto key)
		{
			try
			{
				GTDataBase.GetInstance().Delete(GTAbstractDataBase.MapTo<GTCreoLicFilesDto, GTTblCreoLicFiles>(key));
				GTDataBase.GetInstance().ResetCache<GTCreoLicFilesDto>(key.GetType());
			}
			catch (Exception ex)
			{
				Logger.Debug(ex);
			}
		}

		public List<GTCreoLicFilesDto> GetAllCreoLicFiles()
		{
			// Returns the field itself rather than a copy, so changes a caller makes to this list
			// are seen by every later call on this instance.
			return _tblCreoLicFilesDto;
		}

		public List<GTCreoLicServerDto> GetAllCreoLicServer()
		{
			return _tblCreoLicServerDto;
		}

		public IEnumerable<GTCreoLicFilesDto> GetAllPsfKeys()
		{
			// Returns the same list as GetAllCreoLicFiles, typed as IEnumerable.
			return _tblCreoLicFilesDto;
		}

		public GTCreoProjectDto GetProjectById(long id)
		{
			try
			{
				// List.Find returns null when no project matches, without throwing.
				return _creoProjectDto.Find(x => x.IntProjectId == id);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				return null;
			}
		}


		public GTCreoProjectDto GetProjectByProjectName(string text)
		{
			try
			{
				// Matches on TxtApplProiName, while CheckProjectName and DeleteProjectByName use
				// TxtProjectName. When nothing matches, First throws, and the exception is logged
				// before null is returned.
				return _creoProjectDto.First(x => x.TxtApplProiName == text);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				return null;
			}
		}

		public new List<GTCreoProjectDto> GetProjects()
		{
			try
			{
				return _creoProjectDto;
			}
			catch (Exception ex)
			{
				Logger.Debug(ex);
				throw;
			}
		}

		public new IEnumerable<GTPsfKeyUsageDto> GetPsfKeyForProject(long id, GTAccessGroupType type)
		{
			try
			{
				// The inner join drops usage rows whose PsfKeyId has no matching license file. The
				// query is deferred and only runs when the caller enumerates it, so exceptions
				// raised at that point are not caught by this try.
				return from psfUsage in _psfFileGroupAggregationDto
						   join psf in _tblCreoLicFilesDto on psfUsage.PsfKeyId equals psf.IntId
						   where psfUsage.AccessType == type && psfUsage.UserId == id
						   select new GTPsfKeyUsageDto(
							   id,
							   psf.IntId,
							   psf.DisplayName,
							   psf.Comment,
							   psf.PsfKeyName,
							   psf.SortPos,
							   !psf.Locked,
							   type);
			}
			catch
			{
				return new List<GTPsfKeyUsageDto>(0);
			}
		}



		public GTCreoLicServerDto GetPtcLicServerById(long? id)
		{
			try
			{
				// A missing id, like an id with no match in the catch below, yields a new empty
				// DTO rather than null.
				if (!id.HasValue)
					return new GTCreoLicServerDto();

				return _tblCreoLicServerDto.First(x => x.IntId == id);
			}
			catch
			{
				return new GTCreoLicServerDto();
			}
		}

		public new void RemovePsfFromGroup(GTPsfKeyUsageDto psfKeyUsageDto)
		{
			// Reads the live cache instead of the snapshot, and removes only non-Project rows for
			// this key and user. ToList completes the query before any row is deleted.
			var psfKeyUsage = GTDataBase.GetInstance().GetCache<GTPsfFileAggregationEntity>().Where(x => x.AccessType != GTAccessGroupType.Project
				&& x.PsfKeyId == psfKeyUsageDto.KeyId
				&& x.UserId == psfKeyUsageDto.UserId).ToList();

			foreach (GTPsfFileAggregationEntity item in psfKeyUsage)
			{
				GTDataBase.GetInstance().Delete(item);
			}
			GTDataBase.GetInstance().ResetCache<GTPsfFileAggregationEntity>(typeof(GTPsfFileAggregationEntity));
		}

		public new void RemovePsfFromProject(GTPsfKeyUsageDto psfKeyUsageDto)
		{
			// Outside the Admin state the call returns without doing anything or reporting
			// anything.
			if (!GTGlobals.AppStatus.Contains(GTAppStates.Admin))
				return;

			var psfKeyUsage = GTDataBase.GetInstance().GetCache<GTPsfFileAggregationEntity>().Where(x => x.AccessType == GTAccessGroupType.Project
			&& psfKeyUsageDto.KeyId == x.PsfKeyId
			&& x.UserId == psfKeyUsageDto.UserId).ToList();

			foreach (GTPsfFileAggregationEntity item in psfKeyUsage)
			{
				GTDataBase.GetInstance().Delete(item);
			}
			GTDataBase.GetInstance().ResetCache<GTPsfFileAggregationEntity>(typeof(GTPsfFileAggregationEntity));
		}

		public GTTblProjectEnvAddDto SavePrjEnvAddSetting(GTTblProjectEnvAddDto itemToSave)
		{
			// Save is given the mapped entity, and the DTO returned is built from the entity that
			// Save hands back.
			var entity = GTDataBase.GetInstance().Save(GTAbstractDataBase.MapTo<GTTblProjectEnvAddDto, GTTblProjectEnvAdd>(itemToSave));
			GTDataBase.GetInstance().ResetCache<GTTblProjectEnvAddDto>(itemToSave.GetType());
			return GTAbstractDataBase.MapTo<GTTblProjectEnvAdd, GTTblProjectEnvAddDto>(entity);
		}

		public GTCreoProjectDto SaveProject(GTCreoProjectDto tblProject)
		{
			var project = GTDataBase.GetInstance().Save(GTAbstractDataBase.MapTo<GTCreoProjectDto, GTTblProject>(tblProject));
			GTDataBase.GetInstance().ResetCache<GTCreoProjectDto>(tblProject.GetType());
			return GTAbstractDataBase.MapTo<GTTblProject, GTCreoProjectDto>(project);
		}

		public void UpdateCreoLicServer(GTCreoLicServerDto creoLicServerDto)
		{
			// Save is used for updates too, so the DTO's identity decides which row changes.
			GTDataBase.GetInstance().Save(GTAbstractDataBase.MapTo<GTCreoLicServerDto, GTTblCreoLicServer>(creoLicServerDto));
			GTDataBase.GetInstance().ResetCache<GTCreoLicServerDto>(creoLicServerDto.GetType());
		}

		public void UpdateCreoPsfFile(GTCreoLicFilesDto psf)
		{
			GTDataBase.GetInstance().Save(GTAbstractDataBase.MapTo<GTCreoLicFilesDto, GTTblCreoLicFiles>(psf));
			GTDataBase.GetInstance().ResetCache<GTCreoLicFilesDto>(psf.GetType());
		}
	}
}
