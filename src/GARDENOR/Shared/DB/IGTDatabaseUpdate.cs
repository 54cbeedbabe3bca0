/*
 * Declares changes to existing records: adding users, computers or LDAP queries to groups, saving
 * entities and settings, toggling single rights, setting a project's position in a grouping, and
 * updating shadow users.
 */
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Generic;
using Database.Model.Templates.System;
using Shared.DB.Model;
using Shared.DB.Enums;
using Shared.DB.DTO;

namespace GARDENOR.Shared.DB
{
    public interface IGTDataBaseUpdate
    {
        /// <summary>
        /// AddComputerToGroup and AddUserToGroup take the group object, while the AddLdap and
        /// AddNamed variants take only a group id.
        /// </summary>
        void AddComputerToGroup(long id, GTSimpleGroupDto group);
        void AddLdapToGroup(long id, long groupId);
        void AddNamedComputerToGroup(long id, long groupId);
        void AddNamedUserToAdmin(long userId);
        void AddNamedUserToGroup(long id, long groupId);
        void AddUserToGroup(long id, GTSimpleGroupDto group);
        void MakeAdvancedExtensions();
        /// <summary>
        /// A right is addressed by an int id, unlike the long ids used elsewhere, and is set on or
        /// off by the bool.
        /// </summary>
        void ModifyGroupRightRight(long groupId, int rightId, bool value);
        GTAccessGroupUsageEntity SaveAccessGroupForGroup(long userId, GTTblAccessGroupDto accessGroup, GTAccessGroupType type);
        GTSimpleGroupEntryDto SaveComputer(GTSimpleGroupEntryDto element);
        GTComputerGroupEntity SaveComputerGroup(GTComputerGroupEntity compGroup);
        GTShadowCustomGroupEntity SaveCustomAuthGroup(GTShadowCustomGroupEntity group, long roleId);
        GTTblSystemEnvAddDto SaveEnvSetting(GTTblSystemEnvAddDto itemToSave);
        GARDENORLicServer SaveGardenorLicServer(GARDENORLicServer tblLicServer);
        GTLdapQueryEntity SaveLdapQuery(GTLdapQueryEntity query, long groupId, bool isLocked);
        /// <summary>
        /// pos is the project's position in the grouping, given along with the project id and type
        /// and the group id.
        /// </summary>
        void SavePosToProjectGrouping(long pId, JalleMexType groupType, long groupId, int pos);
        JalleMexGroupingDto SaveProjectGrouping(JalleMexGroupingDto g);
        GTSyncServerDto SaveSyncServer(GTSyncServerDto tblSyncServer);
        IGTStandardSystemEnvs SaveSystemEnv(IGTStandardSystemEnvs tblSystemEnv);
        /// <summary>
        /// Unlike the other Save methods, this one returns nothing, so the GTUnitDto passed in is
        /// all the caller holds afterwards.
        /// </summary>
        void SaveUnitGroup(GTUnitDto unit);
        GTSimpleGroupEntryDto SaveUser(GTSimpleGroupEntryDto element);
        GTUserGroupEntity SaveUserGroup(GTUserGroupEntity userGroup);
        void UpdateAccessGroup(GTTblAccessGroupDto currentGroup);
        void UpdateShadowCustomUser(GTSimpleGroupEntryDto ctx);
        void UpdateShadowUser(GTSimpleGroupEntryDto ctx);
    }
}
