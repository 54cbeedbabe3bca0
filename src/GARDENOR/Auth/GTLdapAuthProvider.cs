/*
 * Resolves authorization groups against a directory reached over LDAP, with stored LDAP queries
 * standing in for groups. Member lookups choose a search by query string or by group name. Each
 * returned principal is matched by SID to a shadow user record, which is created the first time
 * that SID is seen, and is then turned into an entry DTO on the UI dispatcher. Rights checks
 * succeed when any stored query for the project or unit passes the configuration's
 * IsValidLdapGroup test.
 */
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Ldap;
using PostSharp.Patterns.Threading;
using Shared.Threading;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Auth
{
    public class GTLdapAuthProvider : IGTAuthProvider
    {
        /// <summary>
        /// A name containing "DC=" in any letter case is treated as a distinguished-name query. For
        /// example, "cn=Staff,dc=corp" goes to SearchByQueryString, while "Staff" goes to
        /// SearchByGroupName. groupName must not be null, since ToUpper is called on it.
        /// </summary>
        public IEnumerable<GTSimpleGroupEntryDto> GetAllUsersForAuthGroup(string groupName, long groupId)
        {
            return groupName.ToUpper().Contains("DC=") ? SearchByQueryString(groupName) : SearchByGroupName(groupName);
        }

        /// <summary>
        /// Each stored LDAP query becomes a group DTO whose GroupName is the query text, and
        /// StringId is left unset.
        /// </summary>
        public IEnumerable<GTSimpleAuthGroupDto> GetAuthGroups(long roleId)
        {
            var authGroups = GTDataBase.GetInstance().GetLdapQueries(roleId);
            return authGroups.Select(query => new GTSimpleAuthGroupDto
            {
                Comment = query.Comment,
                GroupName = query.Query,
                IntId = query.IntId,
                Locked = query.Locked == GTYesNo.Yes
            });
        }

        public IEnumerable<GTRoleRightDto> GetUserRightsForAuthGroup()
        {
            return GTDataBase.GetInstance().GetUserRightsForLdap();
        }

        public void RemoveAuthGroupAssoc(long groupId, long roleId)
        {
        }

        /// <summary>
        /// Deletes the stored query first, then its association with the role under the Ldap access
        /// type.
        /// </summary>
        public void RemoveAuthGroupFromRole(long groupId, long roleId)
        {
            GTDataBase.GetInstance().DeleteQueryStringById(groupId);
            GTDataBase.GetInstance().DeleteAuthGroupAssoc(groupId, roleId, GTAccessType.Ldap);
        }

        public GTSimpleAuthGroupDto SaveAuthGroup(GTSimpleAuthGroupDto dto, long roleId)
        {
            var ldapQueryEntity = new GTLdapQueryEntity
            {
                IntId = dto.IntId,
                Comment = dto.Comment,
                Query = dto.GroupName,
                Locked = dto.Locked ? GTYesNo.Yes : GTYesNo.No
            };

            // The returned DTO is built from the entity that SaveLdapQuery returns rather than
            // from the input, so it carries the values as stored.
            var newLdapQueryEntity = GTDataBase.GetInstance().SaveLdapQuery(ldapQueryEntity, roleId, dto.Locked);

            return new GTSimpleAuthGroupDto
            {
                IntId = newLdapQueryEntity.IntId,
                GroupName = newLdapQueryEntity.Query,
                Comment = newLdapQueryEntity.Comment,
                Locked = newLdapQueryEntity.Locked == GTYesNo.Yes
            };
        }

        /// <summary>
        /// Gives false when the project has no stored queries, and true as soon as one passes
        /// IsValidLdapGroup.
        /// </summary>
        public bool AuthGroupHasProjectRights(long prjId, JalleMexType prjType)
        {
            var projectGroups = GTDataBase.GetInstance().GetLdapQueriesForProject(prjId, prjType);
            return projectGroups.Any(GTConfigDb.Instance.IsValidLdapGroup);
        }

        public bool AuthGroupHasUnitRights(long unitId)
        {
            var unitGroups = GTDataBase.GetInstance().GetLdapForUnit(unitId);
            return unitGroups.Any(GTConfigDb.Instance.IsValidLdapGroup);
        }

        /// <summary>
        /// Looks up the shadow user by the principal's SID. An IntId of zero or less means no
        /// record exists yet, so one is filled from the principal and created, and the created
        /// entity replaces the looked-up one.
        /// </summary>
        private GTSimpleGroupEntryDto CombineWithShadowUser(UserPrincipal p)
        {
            var shadowUser = GTDataBase.GetInstance().GetShadowUser(p.Sid.Value);

            if (shadowUser.IntId <= 0)
            {
                // register new Shadow User
                var directoryObject = p.GetUnderlyingObject() as DirectoryEntry;
                // Initials come from the first value of the initials attribute. They stay empty
                // when the attribute is absent or the underlying object is not a DirectoryEntry.
                var values = directoryObject?.Properties["initials"];
                var initials = "";
                if (values != null && values.Count > 0)
                    initials = directoryObject.Properties["initials"][0].ToString();

                shadowUser.ObjectSid = p.Sid.Value;
                shadowUser.TxtComment = p.Description;
                shadowUser.TxtElrotraAlias = p.DisplayName;
                shadowUser.TxtElrotraAliasShort = initials;
                shadowUser.TxtElrotraAliasLong = p.DisplayName;
                // Enabled is nullable, so only an explicit false locks the user, and null counts
                // as unlocked.
                shadowUser.BlnLocked = p.Enabled == false ? GTYesNo.Yes : GTYesNo.No;
                shadowUser = GTDataBase.GetInstance().CreateShadowUser(shadowUser);
            }


            return ToSimpleGroupEntry(p, shadowUser);
        }

        [Dispatched]
        private GTSimpleGroupEntryDto ToSimpleGroupEntry(UserPrincipal p, GTShadowUserEntity shadowUser)
        {
            // The account name and e-mail come from the directory, while the aliases, comment,
            // lock state and id come from the shadow record.
            return GTDispatcherHelper.InvokeOnUI(() => new GTSimpleGroupEntryDto(p.SamAccountName,
                shadowUser.TxtElrotraAlias,
                shadowUser.TxtElrotraAliasShort,
                shadowUser.TxtElrotraAliasLong,
                shadowUser.TxtComment,
                p.EmailAddress,
                shadowUser.BlnLocked == GTYesNo.Yes,
                false,
                GTGroupType.User,
                shadowUser.IntId));
        }

        private List<GTSimpleGroupEntryDto> SearchByGroupName(string query)
        {
            var listGroups = GTLdapRequester.ListGroup(query);
            // ToList runs the projection at once, so missing shadow users are created during this
            // call rather than later, when the result is enumerated.
            return listGroups.Select(CombineWithShadowUser).ToList();
        }

        private List<GTSimpleGroupEntryDto> SearchByQueryString(string query)
        {
            var listGroups = GTLdapRequester.GetMemberOfGroup(query);
            // Uses the same eager mapping, applied to the members that GetMemberOfGroup returns.
            return listGroups.Select(CombineWithShadowUser).ToList();
        }
    }
}
