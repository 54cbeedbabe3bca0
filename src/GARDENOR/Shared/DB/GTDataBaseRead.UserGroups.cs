/*
 * Answers user, user-group, role, unit, sync-server and PSF-key lookups for GTDataBaseRead from
 * the in-memory Cache lists, with no database access in these methods. Most methods filter one
 * cached list by id or name and turn an exception into an empty list, a blank entity or null, so
 * callers get a fallback value instead of an error. GetProjectsForCustomGroupAsSimpleGroup and
 * GetPsfKeyUsage merge several cached lists, and GetSyncServers expands the first sync-server row
 * into one entry per path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.DB.DTO;
using Shared.Util;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.CoCreate;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Generic;
using App_CED.DApp.CoCreate.Enum;

namespace GARDENOR.Shared.DB
{
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
    {
        /// <summary>
        /// Builds, across six project kinds, the list of projects that have no association row with
        /// groupIntId, each converted with ToSimpleProject("", -1L). Each kind has its own try, so
        /// an exception in one kind drops only that kind's projects and the others are still
        /// returned.
        /// </summary>
        public override IEnumerable<GTSimpleProjectDto> GetProjectsForCustomGroupAsSimpleGroup(long groupIntId)
        {
            List<GTSimpleProjectDto> all = new List<GTSimpleProjectDto>();
            try
            {
                // Association ids are filtered by project type too, so an id linked for one kind
                // does not hide a project with the same number in another kind's table.
                List<long> CreoIds = Cache.CustomProjectGroupAssociationDto.Where(x => x.CpgId == groupIntId && x.PrjType == JalleMexType.Creo).Select(x => x.PrjId).ToList();
                all.AddRange(Cache.TblProjectDto.Where(x => !CreoIds.Contains(x.IntProjectId)).Select(prj => prj.ToSimpleProject("", -1L)).ToList());
            }
            catch
            {

            }
            try
            {
                List<long> CedIds = Cache.CustomProjectGroupAssociationDto.Where(x => x.CpgId == groupIntId && x.PrjType == JalleMexType.Modeling).Select(x => x.PrjId).ToList();
                // Ced projects are also limited to the Modeling type, so Ced projects of any other
                // type are left out even when unassociated.
                all.AddRange(Cache.TblCedProjectDto.Where(x => !CedIds.Contains(x.Id) && x.Type == GTCedType.Modeling).Select(prj => prj.ToSimpleProject("", -1L)).ToList());
            }
            catch
            {

            }
            try
            {
                List<long> SwxIds = Cache.CustomProjectGroupAssociationDto.Where(x => x.CpgId == groupIntId && x.PrjType == JalleMexType.SolidWorks).Select(x => x.PrjId).ToList();
                all.AddRange(Cache.TblSolidWorksProjectDto.Where(x => !SwxIds.Contains(x.ProjectId)).Select(prj => prj.ToSimpleProject("", -1L)).ToList());
            }
            catch
            {

            }
            try
            {
                List<long> DzLIds = Cache.CustomProjectGroupAssociationDto.Where(x => x.CpgId == groupIntId && x.PrjType == JalleMexType.Inventor).Select(x => x.PrjId).ToList();
                all.AddRange(Cache.TblInventorProjectDto.Where(x => !DzLIds.Contains(x.ProjectId)).Select(prj => prj.ToSimpleProject("", -1L)).ToList());
            }
            catch
            {

            }
            try
            {
                List<long> AcadIds = Cache.CustomProjectGroupAssociationDto.Where(x => x.CpgId == groupIntId && x.PrjType == JalleMexType.AutoCad).Select(x => x.PrjId).ToList();
                all.AddRange(Cache.TblAutoCadProjectDto.Where(x => !AcadIds.Contains(x.ProjectId)).Select(prj => prj.ToSimpleProject("", -1L)).ToList());
            }
            catch
            {

            }
            try
            {
                List<long> FreeStyleIds = Cache.CustomProjectGroupAssociationDto.Where(x => x.CpgId == groupIntId && x.PrjType == JalleMexType.FreeStyle).Select(x => x.PrjId).ToList();
                // Each table matches on its own key field (IntProjectId, Id, ProjectId, IntId), so
                // the key used in each block must stay paired with its table.
                all.AddRange(Cache.TblFreeStyleProjectDto.Where(x => !FreeStyleIds.Contains(x.IntId)).Select(prj => prj.ToSimpleProject("", -1L)).ToList());
            }
            catch
            {

            }
            // Kinds are appended in block order; for example, if Creo project 5 is associated with
            // the group and the Creo table holds 5 and 6, only project 6 appears in the Creo part.
            return all;
        }
        public override IEnumerable<GTRoleProjectDto> GetProjectsForRole(long groupId)
        {
            try
            {
                // ToList copies the matching entries into a new list; an exception yields an empty
                // list.
                return Cache.RoleProjectDto.Where(x => x.RoleId == groupId).ToList();
            }
            catch
            {
                return new List<GTRoleProjectDto>(0);
            }
        }
        public override IEnumerable<GTPsfKeyUsageDto> GetPsfKeyUsage(long id, GTAccessGroupType type)
        {
            // The join keeps only aggregation rows whose PsfKeyId matches a license file, and
            // these results are marked as assigned (true).
            IEnumerable<GTPsfKeyUsageDto> assoPsfKeys = Cache.TblPsfFileGroupAggregationDto
                .Join(Cache.TblCreoLicFilesDto, psfUsage => psfUsage.PsfKeyId, psf => psf.IntId, (psfUsage, psf) => new { psfUsage, psf })
                .Where(a => a.psfUsage.AccessType == type && a.psfUsage.UserId == id)
                .Select(a => new GTPsfKeyUsageDto(id, a.psf.IntId, a.psf.DisplayName, a.psf.Comment, a.psf.PsfKeyName, a.psf.SortPos, true, type));
            // License files with no aggregation row for this id and access type are marked as free
            // (false), so every license file appears in the result, assigned or not.
            IEnumerable<GTPsfKeyUsageDto> freePsfKeys = Cache.TblCreoLicFilesDto
                .Where(psf => !Cache.TblPsfFileGroupAggregationDto.Exists(x => x.AccessType == type && x.PsfKeyId == psf.IntId && x.UserId == id))
                .Select(psf => new GTPsfKeyUsageDto(id, psf.IntId, psf.DisplayName, psf.Comment, psf.PsfKeyName, psf.SortPos, false, type));
            // Both queries are deferred; ToList and AddRange run them here against the current
            // Cache contents.
            List<GTPsfKeyUsageDto> all = assoPsfKeys.ToList();
            all.AddRange(freePsfKeys);
            // Sorting by DisplayName mixes assigned and free keys in one alphabetical list.
            return all.OrderBy(o => o.DisplayName).ToList();
        }
        public override IEnumerable<GTRoleRightDto> GetRightGroupRights(long groupId)
        {
            try
            {
                List<GTRoleRightDto> list = Cache.RoleRightDto.Where(x => x.RoleId == groupId).ToList();
                List<GTRoleRightDto> copy = new List<GTRoleRightDto>(list.Count);
                copy.AddRange(list);
                return copy;
            }
            catch
            {
                return new List<GTRoleRightDto>(0);
            }
        }
        public override GTShadowUserEntity GetShadowUser(string sid)
        {
            try
            {
                // First throws when no row matches, which leads to a blank entity; the match is
                // ordinal and case-sensitive, unlike GetUserByName.
                return Cache.TblShadowUserDto.First(x => string.Equals(x.ObjectSid, sid));
            }
            catch
            {
                return new GTShadowUserEntity();
            }
        }
        public override GTSyncServerDto GetSyncServer(long id)
        {
            try
            {
                // Find returns null when no row has the id, and a server from CreateServer(id) is
                // mapped instead; an exception is logged and a default server is mapped.
                return Cache.TblSyncserverDto.Find(x => x.IntId == id) ?? MapTo<GTSyncServer, GTSyncServerDto>(CreateServer(id));
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return MapTo<GTSyncServer, GTSyncServerDto>(new GTSyncServer());
            }
        }
        public override List<GTSyncServerDto> GetSyncServers()
        {
            try
            {
                List<GTSyncServerDto> servers = new List<GTSyncServerDto>();
                // Indexing [0] throws on an empty list, which falls through to the outer catch and
                // returns the cached list itself.
                GTSyncServerDto mainServer = Cache.TblSyncserverDto[0];
                // The first row's TxtPath is split on ';' and each part becomes a copy of that row
                // with its own path; "A;B" gives two entries, and a null path adds none.
                servers.AddRange(Cache.TblSyncserverDto[0]?.TxtPath?.Split(';').Select(server => new GTSyncServerDto(mainServer) { TxtPath = server }) ?? new List<GTSyncServerDto>());
                try
                {
                    // The remaining rows are added as the cached objects themselves, not copies.
                    servers.AddRange(Cache.TblSyncserverDto.Skip(1));
                }
                catch
                {
                    // ignored
                }
                // Every entry takes Active, CheckSumValidate and SyncType from the first row;
                // because the rows after the first are the cached objects, these values are also
                // written into the cache.
                GTSyncServerDto extraProps = Cache.TblSyncserverDto[0];
                foreach (GTSyncServerDto server in servers)
                {
                    server.Active = extraProps.Active;
                    server.CheckSumValidate = extraProps.CheckSumValidate;
                    server.SyncType = extraProps.SyncType;
                }
                return servers;
            }
            catch
            {
                // This fallback hands out the cached list itself, so changes by the caller affect
                // the cache.
                return Cache.TblSyncserverDto;
            }
        }
        public override List<IGTStandardSystemEnvs> GetSysEnvs()
        {
            return Cache.TblSystemenvDto;
        }
        public override GTUnitDto GetUnitById(long id)
        {
            try
            {
                // First throws when no unit matches, which turns into null.
                return Cache.TblUnitDto.First(x => x.IntId == id);
            }
            catch
            {
                return null;
            }
        }
        public override GTUnitDto GetUnitGroup(long configGroupId)
        {
            try
            {
                // Looks up the unit table by configGroupId; Find yields null when nothing matches.
                return Cache.TblUnitDto.Find(x => x.IntId == configGroupId);
            }
            catch
            {
                return null;
            }
        }
        public override GTUserEntity GetUserById(long userId)
        {
            try
            {
                return Cache.TblUserDto.Find(x => x.IntUserId == userId);
            }
            catch
            {
                return null;
            }
        }
        public override GTUserEntity GetUserByName(string userName)
        {
            try
            {
                // Name matching ignores case, and First throws when there is no match, giving
                // null.
                return Cache.TblUserDto.First(x => string.Equals(x.TxtUserName, userName, StringComparison.OrdinalIgnoreCase));
            }
            catch
            {
                return null;
            }
        }
        public override GTUserGroupEntity GetUserGroup(long id)
        {
            // An unknown id yields a blank entity rather than null.
            return Cache.TblUsergroupDto.Find(x => x.IntUserGroupId == id) ?? new GTUserGroupEntity();
        }
        public override GTUserGroupEntity GetUserGroupForCurrentUser()
        {
            try
            {
                // The current login name is matched case-insensitively; no matching user gives
                // null, and an unknown group id also gives null from Find.
                GTUserEntity usr = Cache.TblUserDto.First(x => string.Equals(x.TxtUserName, GTAppUtil.GetUserName(), StringComparison.OrdinalIgnoreCase));
                return Cache.TblUsergroupDto.Find(x => x.IntUserGroupId == usr.IntUserGroupId);
            }
            catch
            {
                return null;
            }
        }
        public override IEnumerable<GTUserGroupEntity> GetUserGroups()
        {
            // Returns the cached list itself, not a copy.
            return Cache.TblUsergroupDto;
        }
        public override IEnumerable<GTSimpleGroupDto> GetUserGroupsAsList()
        {
            return GetUserGroups().Select(g => g.ToSimpleGroup()).ToList();
        }
        public override IEnumerable<GTSimpleGroupEntryDto> GetUserGroupsEntriesAsList(long id)
        {
            // An unknown group id gives an empty group name rather than failing.
            string groupName = Cache.TblUsergroupDto.Find(x => x.IntUserGroupId == id)?.TxtUserGroupName ?? "";
            // GetUserGroupsEntries runs now, but each entry is converted only when the result is
            // enumerated.
            return GetUserGroupsEntries(id).Select(g => g.ToSimpleGroupEntry(groupName, id));
        }
    }
}
