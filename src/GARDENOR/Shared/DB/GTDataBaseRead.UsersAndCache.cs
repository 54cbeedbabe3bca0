using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DB
{
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
    {
        /// <summary>
        /// gets all users that are associated with a given project
        /// </summary>
        /// <param name="intProjectId">project the users should have access to. </param>
        /// <param name="prjType"></param>
        /// <returns>List of all users that are associated with the given project.</returns>
        public override IEnumerable<string> GetUsersForProject(long intProjectId, JalleMexType prjType)
        {
            // Without a database context, no project users are reported at all, even if cached
            // rows exist.
            if (Entities == null) return new List<string>();

            return from pr in Cache.RoleProjectDto
                join g in Cache.TblAccessGroupDto on pr.RoleId equals g.IntId
                join agm in Cache.TblAccessGroupMembersDto on g.IntId equals agm.IntGroupId
                join u in Cache.TblUserDto on agm.IntMemberId equals u.IntUserId
                where agm.AccessType == GTAccessType.User &&
                      u.BlnLocked != 1 &&
                      pr.ProjectId == intProjectId && pr.ProjectType == prjType
                select u.TxtUserName.ToLower();
        }

        /// <summary>
        /// gets all users that are associated with a unit or which own the unit
        /// </summary>
        /// <param name="unitId">id of the unit</param>
        /// <returns>all users that are allowed to use the project</returns>
        public override IEnumerable<GTUserEntity> GetUsersForUnit(long unitId)
        {
            var units = new List<GTUserEntity>();

            try
            {
                // The "Everybody" entry is added only when a unit group lists the special
                // Everybody member id, which has no matching user row and so is missed by the user
                // join below.
                var ownedUnits = from agu in Cache.TblAccessGroupUsageDto
                    join agm in Cache.TblAccessGroupMembersDto on agu.GroupId equals agm.IntGroupId
                    where agu.UserId == unitId && agu.UsageType == GTAccessGroupType.Unit &&
                          agm.AccessType == GTAccessType.User && agm.IntMemberId == (long)GTSpecialReaches.Everybody
                    select agm;
                if (ownedUnits.Any())
                    units.Add(GenerateEverybody());
            }
            catch
            {
                //ignored
            }

            // The two lookups are guarded separately so that a failure in one still returns
            // whatever the other found; on any failure the result may be empty but never null.
            try
            {

                var list = (from agu in Cache.TblAccessGroupUsageDto
                        join agm in Cache.TblAccessGroupMembersDto on agu.GroupId equals agm.IntGroupId
                        join u in Cache.TblUserDto on agm.IntMemberId equals u.IntUserId
                        where agu.UserId == unitId && agu.UsageType == GTAccessGroupType.Unit &&
                              agm.AccessType == GTAccessType.User
                        select u).ToList();

                units.AddRange(list);
            }
            catch
            {
                //ignored
            }

            return units;
        }

        /// <summary>
        /// returns if the search manager has specified at least one ldapquery
        /// </summary>
        /// <returns></returns>
        public override bool HasLdapQueries()
        {
            return Cache.TblLdapQueryDto.Any();
        }

        /// <summary>
        /// Omit the entry with the given type and reload from database
        /// </summary>
        /// <param name="type">Type of the class</param>
        public override void ResetCache<T>(Type type)
        {
            // Nulling a property drops that cached list, so the next read reloads it from the
            // database.
            var props = Cache.GetType().GetProperties();
            // first only nullify explicit ones by type
            foreach (var prop in props)
            {
                // Each cache property is assumed to be a generic collection; a non-generic
                // property type makes this index throw, which is not caught here and stops the
                // whole reset.
                var g = prop.PropertyType.GenericTypeArguments[0];
                if (!prop.PropertyType.IsAssignableFrom(typeof(List<T>)) &&
                    (g == null || !g.IsAssignableFrom(type))) continue;
                try
                {
                    // A failing setter is only logged, so one read-only property does not stop the
                    // other entries from being cleared.
                    prop.SetValue(Cache, null);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }

            // check for implemented interfaces
            foreach (var prop in props)
            {
                var g = prop.PropertyType.GenericTypeArguments[0];
                var interfaces = g?.GetInterfaces() ?? Array.Empty<Type>();
                if (!interfaces.Contains(typeof(T)))
                    continue;
                try
                {
                    prop.SetValue(Cache, null);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// checks if a username already exists
        /// </summary>
        /// <param name="ownId">Id of the user itself</param>
        /// <param name="name">username to check</param>
        /// <returns></returns>
        public override bool UsernameExists(long ownId, string name)
        {
            // Comparison is exact and case-sensitive; the caller's own id is excluded so renaming
            // a user to its current name does not count as taken.
            return Cache.TblUserDto.Exists(x => x.TxtUserName == name && x.IntUserId != ownId);
        }
        private static void AddPrjToDict(IDictionary<string, List<IJalleMexConfiguration>> filteredPrjs, string key, IJalleMexConfiguration prj)
        {
            // Creates the group bucket on first use, so a project appears once under every group
            // that grants access.
            if (!filteredPrjs.ContainsKey(key)) filteredPrjs.Add(key, new List<IJalleMexConfiguration>());
            filteredPrjs[key].Add(prj);
        }

        private void CheckAddAutoCadProjectToDict(IDictionary<string, List<IJalleMexConfiguration>> filteredPrjs,
            Database.Model.Templates.System.IGTAcadProject prj, string userName)
        {
            try
            {
                // Locked projects are never listed for anyone.
                if (prj.IsLocked == GTYesNo.Yes) return;
                if (prj.UseGroups == GTYesNo.Yes)
                {
                    // Project access counts if the user is a member directly or the group contains
                    // the Everybody member; Distinct keeps one entry per group name.
                    var userId = GetUserByName(userName).IntUserId;

                    var groupNames = (from pr in Cache.RoleProjectDto
                        join pg in Cache.TblAccessGroupDto on pr.RoleId equals pg.IntId
                        join agm in Cache.TblAccessGroupMembersDto on pg.IntId equals agm.IntGroupId
                        where agm.AccessType == GTAccessType.User && (agm.IntMemberId == userId || agm.IntMemberId == (long)GTSpecialReaches.Everybody) &&
                              pr.ProjectId == prj.ProjectId && pr.ProjectType == JalleMexType.AutoCad
                        select pg.TxtGroupName).Distinct();

                    foreach (var g in groupNames)
                    {
                        AddPrjToDict(filteredPrjs, g, prj);
                    }
                }
                else
                {
                    // Projects without groups go under the empty-string key, visible to every
                    // user.
                    AddPrjToDict(filteredPrjs, "", prj);
                }
            }
           catch
            {
                //ignored
            }
        }
    }
}
