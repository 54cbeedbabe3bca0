using System.Collections.Generic;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;

namespace GARDENOR.Auth
{
    /// <summary>
    /// Where the members of the authentication groups come from: the database's own groups or the
    /// Windows domain (LDAP).
    /// </summary>
    public interface IGTAuthProvider
    {
        bool AuthGroupHasProjectRights(long prjId, JalleMexType prjType);

        bool AuthGroupHasUnitRights(long unitId);

        IEnumerable<GTSimpleGroupEntryDto> GetAllUsersForAuthGroup(string groupName, long groupId);

        IEnumerable<GTRoleRightDto> GetUserRightsForAuthGroup();

        void RemoveAuthGroupAssoc(long groupId, long roleId);

        void RemoveAuthGroupFromRole(long groupId, long roleId);

        IEnumerable<GTSimpleAuthGroupDto> GetAuthGroups(long roleId);

        GTSimpleAuthGroupDto SaveAuthGroup(GTSimpleAuthGroupDto dto, long roleId);
    }
}
