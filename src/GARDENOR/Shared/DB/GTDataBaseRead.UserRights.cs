/*
 * Looks up role rights in in-memory cache tables for a user name, the custom authentication groups
 * of a user, a computer name and LDAP queries, and lists the users of a custom group. Each rights
 * lookup links a member row (user, custom group, computer or LDAP query) through its access-group
 * membership rows to the role-right rows of that group, filters the result, and returns those
 * role-right rows. Every method catches any exception and returns an empty list instead.
 */
using Shared.DB.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Shared.DB.Model;
using GARDENOR.Shared.Config;

namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// Implements Sever-side database read operations
    /// </summary>
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
    {
        #region Login / Rights

        /// <summary>
        /// Get the Rights for a user
        /// </summary>
        public override IEnumerable<GTRoleRightDto> GetUserRights(string userName)
        {
            IEnumerable<GTRoleRightDto> rights;
            try
            {
                // A stored user name matches either case-insensitively or as a case-sensitive
                // regex anchored with ^ and $, so a stored name of "adm.*" also yields its roles
                // for "admin1". Membership rows of any access type are accepted here. A stored
                // name that is not a valid pattern throws, and the catch then returns no rights.
                // ToList runs the query inside the try.
                rights = Cache.TblUserDto
                    .Join(Cache.TblAccessGroupMembersDto, u => (long?)u.IntUserId, agm => agm.IntMemberId, (u, agm) => new { u, agm })
                    .Join(Cache.RoleRightDto, a => a.agm.IntGroupId, rrg => (long?)rrg.RoleId, (a, rrg) => new { a, rrg })
                    .Where(a => string.Equals(a.a.u.TxtUserName, userName, StringComparison.OrdinalIgnoreCase)
                                || new Regex($"^{a.a.u.TxtUserName}$").Matches(userName).Count > 0)
                    .Select(a => a.rrg)
                    .ToList();
            }
            catch
            {
                rights = new List<GTRoleRightDto>(0);
            }

            return rights;
        }

        /// <summary>
        /// Get the Rights for a authentication groups
        /// </summary>
        public override IEnumerable<GTRoleRightDto> GetUserRightsForAuthGroup(string userId)
        {
            IEnumerable<GTRoleRightDto> rights;
            try
            {
                // The group names returned here are compared exactly, with case-sensitive string
                // equality, against each shadow custom group's Name.
                var groups = GetCustomAuthGroupsForUser(userId);

                // Only membership rows of type AuthProvider count, so the same group id used with
                // another access type grants nothing here.
                rights = Cache.TblShadowCustomGroupDto
                    .Join(Cache.TblAccessGroupMembersDto, g => (long?)g.IntId, agm => agm.IntMemberId, (g, agm) => new { g, agm })
                    .Join(Cache.RoleRightDto, a => a.agm.IntGroupId, rrg => (long?)rrg.RoleId, (a, rrg) => new { a, rrg })
                    .Where(a => a.a.agm.AccessType == GTAccessType.AuthProvider
                                && groups.Any(o => o == a.a.g.Name))
                    .Select(a => a.rrg);
            }
            catch
            {
                rights = new List<GTRoleRightDto>(0);
            }

            return rights;
        }

        /// <summary>
        /// Get the Rights for a computer
        /// </summary>
        public override IEnumerable<GTRoleRightDto> GetUserRightsForComputer(string name)
        {
            IEnumerable<GTRoleRightDto> rights;
            try
            {
                // Name matching is the same as for users, either case-insensitive or as an
                // anchored regex, but only Computer membership rows are kept.
                rights = Cache.TblComputerDto
                    .Join(Cache.TblAccessGroupMembersDto, c => (long?)c.IntComputerId, agm => agm.IntMemberId, (c, agm) => new { c, agm })
                    .Join(Cache.RoleRightDto, a => a.agm.IntGroupId, rrg => (long?)rrg.RoleId, (a, rrg) => new { a, rrg })
                    .Where(a => (string.Equals(a.a.c.TxtComputerName, name, StringComparison.OrdinalIgnoreCase) || new Regex($"^{a.a.c.TxtComputerName}$").Matches(name).Count > 0) && a.a.agm.AccessType == GTAccessType.Computer)
                    .Select(a => a.rrg)
                    .ToList();
            }
            catch
            {
                rights = new List<GTRoleRightDto>(0);
            }

            return rights;
        }

        public override IEnumerable<GTRoleRightDto> GetUserRightsForLdap()
        {
            IEnumerable<GTRoleRightDto> rights;
            try
            {
                // There is no input: a query contributes its roles when the configuration accepts
                // its Query text as a valid LDAP group, and only Ldap membership rows are used.
                rights = Cache.TblLdapQueryDto
                    .Join(Cache.TblAccessGroupMembersDto, l => (long?)l.IntId, agm => agm.IntMemberId, (l, agm) => new { l, agm })
                    .Join(Cache.RoleRightDto, a => a.agm.IntGroupId, rrg => (long?)rrg.RoleId, (a, rrg) => new { a, rrg })
                    .Where(a => a.a.agm.AccessType == GTAccessType.Ldap && GTConfigDb.Instance.IsValidLdapGroup(a.a.l.Query))
                    .Select(a => a.rrg);
            }
            catch
            {
                rights = new List<GTRoleRightDto>(0);
            }
            return rights;
        }

        #endregion
        #region CustomAuthGroup

        public override IEnumerable<GTShadowCustomUserEntity> GetUsersForCustomAuthGroup(string groupId)
        {
            IEnumerable<GTShadowCustomUserEntity> users;
            try
            {
                // Collect the user ids linked to the group first. An unknown groupId gives an
                // empty list and so no users.
                var userIds = Cache.TblCustomUserGroupAssocDto
                    .Where(x => x.GroupId == groupId)
                    .Select(x => x.UserId)
                    .ToList();

                // The filter runs over the user table, so a user linked to the group twice is
                // still returned once.
                users = Cache.TblShadowCustomUserDto
                    .Where(x => userIds.Contains(x.Id))
                    .ToList();
            }
            catch
            {
                users = new List<GTShadowCustomUserEntity>(0);
            }

            return users;
        }

        #endregion
    }
}
