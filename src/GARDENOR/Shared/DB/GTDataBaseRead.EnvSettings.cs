/*
 * Read-side lookups that answer from in-memory Cache collections rather than querying storage
 * directly: custom auth-provider group ids for a project, unit or user, system environment setting
 * rows for an environment id, computer, unit or user, public rights, free-style projects, project
 * grouping associations and the license server of an environment. Most results are LINQ queries
 * over Cache lists, returned unevaluated and run only when the caller enumerates them. Methods
 * with try/catch turn a failure into an empty list or null.
 */
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using NLog;
using Shared.DB.Enums;
using Shared.DB.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GARDENOR.Shared.DB
{
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
    {

        public override IEnumerable<string> GetCustomAuthGroupsForProject(long intProjectId, JalleMexType prjType) {
            try
            {
                // => Get Shadow Groups by selected Project!
                
                var resultIdList = from pr in Cache.RoleProjectDto
                                   join g in Cache.TblAccessGroupDto on pr.RoleId equals g.IntId
                                   join agm in Cache.TblAccessGroupMembersDto on g.IntId equals agm.IntGroupId
                                   join lq in Cache.TblShadowCustomGroupDto on agm.IntMemberId equals lq.IntId
                                   where (agm.AccessType == GTAccessType.AuthProvider && pr.ProjectId == intProjectId && pr.ProjectType == prjType)
                                   select lq.Id;
                                                                      
                return resultIdList;
            }
            catch {
                // return empty list!
                return new List<string>(0);
            }
        }

        public override IEnumerable<string> GetCustomAuthGroupsForUnit(long unitId)
        {
            try
            {
                // => Get Shadow Groups by select UNIT!
               
                var resultIdList = from agu in Cache.TblAccessGroupUsageDto
                                   join agm in Cache.TblAccessGroupMembersDto on agu.GroupId equals agm.IntGroupId                                   
                                   join lq in Cache.TblShadowCustomGroupDto on agm.IntMemberId equals lq.IntId
                                   where (agu.UserId == unitId 
                                       && agu.UsageType == GTAccessGroupType.Unit
                                       && agm.AccessType == GTAccessType.AuthProvider)
                                   select lq.Id;

                return resultIdList;
            }
            catch
            {
                // return empty list!
                return new List<string>(0);
            }
        }

        public override IEnumerable<string> GetCustomAuthGroupsForUser(string userId)
        {
            try
            {
                // Direct lookup in the user-to-custom-group association list, with no join through
                // access groups.
                var result = from x in Cache.TblCustomUserGroupAssocDto
                             where x.UserId == userId
                             select x.GroupId;
                return result;
            }
            catch
            {
                return new List<string>();
            }
        }



        public override IEnumerable<GTTblSystemEnvAddDto> GetEnvSettings(long systemEnvId)
        {
            // A missing environment id yields an empty sequence, not null.
            var query = Cache.TblSystemenvaddDto.Where(x => x.IntSystemEnvId == systemEnvId);
            return query;
        }

        public override IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForComputer(string machineName)
        {
            // Find returns the first computer with this exact, case-sensitive name, or null when
            // there is none.
            var cmp = Cache.TblComputerDto.Find(x => x.TxtComputerName == machineName);
            if (cmp == null) 
                return new List<GTTblSystemEnvAddDto>(0); // empty result
            
            // The computer's group supplies the environment id; if no group matches, the
            // null-conditional leaves envId null.
            var envId = Cache.TblComputergroupDto.Find(x => x.IntComputerGroupId == cmp.IntComputerGroupId)?.IntSystemEnvId;
            // Example: a computer in group 4 whose group row has IntSystemEnvId 12 gets every
            // settings row with IntSystemEnvId 12; with no group row the result is empty.
            var result = envId == null ? new List<GTTblSystemEnvAddDto>(0) : Cache.TblSystemenvaddDto.Where(x => x.IntSystemEnvId == envId.Value);
            return result;
        }

        public override IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForUnit(long currentUnitIntId) {
            // The inner join drops the unit when its IntSysEnvId has no settings rows, so both an
            // unknown unit and an environment without settings give an empty sequence.
            var resultEnv = from u in Cache.TblUnitDto join env in Cache.TblSystemenvaddDto on u.IntSysEnvId equals env.IntSystemEnvId
                            where u.IntId == currentUnitIntId
                            select env;
            return resultEnv;
        }

        public override IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForUser(string userName) {
            // User names match case-insensitively, and the first match wins if several differ only
            // by case.
            var usr = Cache.TblUserDto.Find(x => string.Equals(x.TxtUserName, userName, StringComparison.OrdinalIgnoreCase));
            if (usr == null)
                return new List<GTTblSystemEnvAddDto>(0);
            // Same two-step resolution as for computers: user, then user group, then that group's
            // environment id.
            var envId = Cache.TblUsergroupDto.Find(x => x.IntUserGroupId == usr.IntUserGroupId)?.IntSystemEnvId;
            var result = envId == null ? new List<GTTblSystemEnvAddDto>(0) : Cache.TblSystemenvaddDto.Where(x => x.IntSystemEnvId == envId.Value);
            return result;
        }



        public override IEnumerable<GTRoleRightDto> GetEverybodyRights() {
            try {
                // Get PUBLIC rights

                var everbodyRightsQuery = from agm in Cache.TblAccessGroupMembersDto
                                          join g in Cache.RoleRightDto on agm.IntGroupId equals g.RoleId

                                          where (agm.AccessType == GTAccessType.User && agm.IntMemberId == -1)
                                          select g;

                return everbodyRightsQuery;

            } catch {
                return new List<GTRoleRightDto>();
            }
        }

        public override GTFreeStyleProjectDto GetFreeStyleProjectById(long id) {
            try {
                // First throws when no project has this id, and the catch turns that into a null
                // return.
                return Cache.TblFreeStyleProjectDto.First(x => x.IntId == id);
            }
            catch {
                return null;
            }
        }

        public override List<GTFreeStyleProjectDto> GetFreeStyleProjects() {
            // Returns the cached list itself, unfiltered.
            return Cache.TblFreeStyleProjectDto;
        }

        public override List<GTCustomProjectGroupAssocEntity> GetGroupsForGrouping(long id, JalleMexType projectType) {
            try {
                // ToList runs the filter inside the try, so failures here are caught and give an
                // empty list.
                return Cache.CustomProjectGroupAssociationDto.Where(x => x.PrjId == id && x.PrjType == projectType).ToList();
            }
            catch {
                return new List<GTCustomProjectGroupAssocEntity>(0);
            }
        }

        public override GARDENORLicServer GetGardenorLicServer(long envId) {
            try {
                // Returns the first license server for the environment, or null when none exists.
                return Cache.TblGardenorLicServer.First(x => x.SystemEnvId == envId);
            }
            catch {
                return null;
            }
        }
    }
}
