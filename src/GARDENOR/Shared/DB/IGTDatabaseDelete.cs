/*
 * Declares removals in three forms: clearing every computer, user or group at once, deleting one
 * record by id or object, and removing a single link, such as a user from a group or role or a
 * project from a project group.
 */
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.DB.DTO;
using Shared.DB.Enums;

namespace GARDENOR.Shared.DB
{
    public interface IGTDataBaseDelete
    {
        void ClearComputerGroups();
        void ClearComputers();
        void ClearUserGroups();
        void ClearUsers();
        void DeleteAccessGroup(GTTblAccessGroupDto groupToDelete);
        /// <summary>
        /// An authorization link is named by the group id, role id and access type together.
        /// </summary>
        void DeleteAuthGroupAssoc(long groupId, long roleId, GTAccessType accessType);
        void DeleteComputer(long id);
        void DeleteComputerGroup(long id);
        /// <summary>
        /// Unlike the other deletes, this one reports its outcome as a bool.
        /// </summary>
        bool DeleteEnvSetting(GTTblSystemEnvAddDto itemToDelete);
        /// <summary>
        /// Returns the removed project object rather than nothing.
        /// </summary>
        GTFreeStyleProjectDto DeleteFreeStyleProjectById(long id);
        void DeleteProjectGrouping(JalleMexGroupingDto key);
        void DeleteQueryString(GTLdapQueryEntity entry);
        void DeleteQueryStringById(long queryId);
        void DeleteSyncServer(long srvIntId);
        void DeleteUnit(long groupId);
        void DeleteUser(long id);
        void DeleteUserGroup(long id);
        void RemoveComputerFromGroup(long id);
        /// <summary>
        /// The member id comes first and the role id second, here and in RemoveUserFromRole.
        /// </summary>
        void RemoveComputerFromRole(long cid, long rid);
        void RemoveProjectFromProjectGroup(long id, JalleMexType prjType, long groupId);
        /// <summary>
        /// The global:: prefix is needed because, inside GARDENOR.Shared.DB, a bare Shared resolves
        /// to GARDENOR.Shared first.
        /// </summary>
        void RemoveProjFromGrouping(JalleMexGroupingDto currentGrouping, global::Shared.DApp.Generic.IGTGenericProject selectedPrj);
        void RemoveUserFromGroup(long id);
        void RemoveUserFromRightGroup(long userId, long groupId);
        void RemoveUserFromRole(long uid, long rid);
    }
}
