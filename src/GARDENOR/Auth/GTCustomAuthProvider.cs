/*
 * Answers authorization questions from group memberships kept in the application database. Rights
 * checks fetch the group ids linked to a project or unit and those of the current user, and
 * succeed when the two overlap. The other methods map between database group and user entities and
 * the simple DTOs that callers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using PostSharp.Patterns.Threading;
using Shared.Threading;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;

namespace GARDENOR.Auth
{
    public class GTCustomAuthProvider : IGTAuthProvider
    {
        /// <summary>
        /// Returns true only when some group of the project is also a group of the current user, so
        /// an empty list on either side gives false. With no current user, a null id is passed to
        /// the user lookup.
        /// </summary>
        public bool AuthGroupHasProjectRights(long prjId, JalleMexType prjType)
        {
            var groupsForProject = GTDataBase.GetInstance().GetCustomAuthGroupsForProject(prjId, prjType);
            var groupsForUser = GTDataBase.GetInstance().GetCustomAuthGroupsForUser(GTGlobals.CurrentUser?.Id);
            return Array.Exists(groupsForProject.ToArray(), x => groupsForUser.Contains(x));
        }

        public bool AuthGroupHasUnitRights(long unitId)
        {
            var groupsForUnit = GTDataBase.GetInstance().GetCustomAuthGroupsForUnit(unitId);
            var groupsForUser = GTDataBase.GetInstance().GetCustomAuthGroupsForUser(GTGlobals.CurrentUser?.Id);
            return groupsForUnit.ToArray().Any(x => groupsForUser.Contains(x));
        }

        /// <summary>
        /// Resolves the group by groupId and lists its users as entry DTOs. A missing group passes
        /// a null id to the user lookup.
        /// </summary>
        public IEnumerable<GTSimpleGroupEntryDto> GetAllUsersForAuthGroup(string groupName, long groupId)
        {
            var groupEntity = GTDataBase.GetInstance().GetCustomAuthGroupById(groupId);
            return GTDataBase.GetInstance().GetUsersForCustomAuthGroup(groupEntity?.Id).Select(ToSimpleGroupEntry);
        }

        public IEnumerable<GTRoleRightDto> GetUserRightsForAuthGroup()
        {
            return GTDataBase.GetInstance().GetUserRightsForAuthGroup(GTGlobals.CurrentUser?.Id);
        }

        public void RemoveAuthGroupAssoc(long groupId, long roleId)
        {
            GTDataBase.GetInstance().DeleteAuthGroupAssoc(groupId, roleId, GTAccessType.AuthProvider);
        }

        /// <summary>
        /// Delegates to RemoveAuthGroupAssoc, so both methods delete only the association stored
        /// under the AuthProvider access type.
        /// </summary>
        public void RemoveAuthGroupFromRole(long groupId, long roleId)
        {
            RemoveAuthGroupAssoc(groupId, roleId);
        }

        public IEnumerable<GTSimpleAuthGroupDto> GetAuthGroups(long roleId)
        {
            var authGroups = GTDataBase.GetInstance().GetCustomAuthGroups(roleId);
            // Locked is true only for GTYesNo.Yes, and the entity's string Id is carried in
            // StringId.
            return authGroups.Select(group => new GTSimpleAuthGroupDto
            {
                Comment = group.Description,
                GroupName = group.Name,
                IntId = group.IntId,
                Locked = @group.Locked == GTYesNo.Yes,
                StringId = group.Id
            });
        }

        public GTSimpleAuthGroupDto SaveAuthGroup(GTSimpleAuthGroupDto dto, long roleId)
        {
            // When StringId is empty, the numeric id is used as text, so IntId 42 with no StringId
            // is saved under Id "42".
            var customGroup = new GTShadowCustomGroupEntity
            {
                Id = dto.StringId.IsEmpty() ? dto.IntId.ToString() : dto.StringId,
                IntId = dto.IntId,
                Description = dto.Comment,
                Name = dto.GroupName,
                Locked = dto.Locked ? GTYesNo.Yes : GTYesNo.No
            };
            GTDataBase.GetInstance().SaveCustomAuthGroup(customGroup, roleId);
            return null;
        }

        [Dispatched]
        private GTSimpleGroupEntryDto ToSimpleGroupEntry(GTShadowCustomUserEntity user)
        {
            // The DTO is built inside the delegate given to GTDispatcherHelper.InvokeOnUI. The
            // user name fills both leading fields, the comment is empty, and the eighth argument
            // is false.
            return GTDispatcherHelper.InvokeOnUI(() => new GTSimpleGroupEntryDto(user.Name,
                user.Name,
                user.AlternateUserName1,
                user.FullName,
                "",
                user.Email,
                user.Locked == GTYesNo.Yes,
                false,
                GTGroupType.User,
                user.IntId));
        }
    }
}
