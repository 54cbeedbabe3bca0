/*
 * Declares the read side of the data layer: lookups of one record by id, name or sid, full
 * listings, existence checks, and queries that resolve rights, environment settings, projects,
 * LDAP queries and groups for a given user, computer, unit or project. Most listings return a List
 * or an IEnumerable of a DTO or entity. An IEnumerable may be produced lazily, so enumerate it
 * once or copy it. ResetCache is the only member that returns nothing.
 */
using System;
using System.Collections.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.Generic;
using Database.Model.Templates.System;
using Shared.DB.Model;
using Shared.DB.Enums;
using Shared.ViewModel;
using Shared.DB.DTO;

namespace GARDENOR.Shared.DB
{
    public interface IGTDataBaseRead
    {
        /// <summary>
        /// Both ids are unit ids and the ancestor comes first, so swapping them asks a different
        /// question.
        /// </summary>
        bool CheckChildUnitIsInTree(long ancestorId, long unitId);
        /// <summary>
        /// Returns a list of multi-unit entities for the given id, not a bool.
        /// </summary>
        List<GTMultiUnitEntity> CheckChildUnitIsLeaf(long intId);
        /// <summary>
        /// Here and in the other ...ForProject methods, a project is identified by a long id paired
        /// with a JalleMexType, so both must match the project meant.
        /// </summary>
        bool CheckEveryoneForProject(long intProjectId, JalleMexType prjType);
        /// <summary>
        /// Takes the caller's own record id along with the name to test, and the bool is the whole
        /// answer; UsernameExists has the same shape.
        /// </summary>
        bool ComputerNameExists(long ownId, string name);
        long CountProjectConfigRights();
        GTTblAccessGroupDto GetAccessGroupForGroup(long unitIntId, GTAccessGroupType unit);
        List<GTTblAccessGroupDto> GetAllAccessGroups();
        List<GTAccessGroupUsageEntity> GetAllAccessGroupUsages();
        /// <summary>
        /// Yields GTTblAccessGroupDto, the same element type as GetAllAccessGroups, but as an
        /// IEnumerable.
        /// </summary>
        IEnumerable<GTTblAccessGroupDto> GetAllAuthorizationGroupViewModel();
        /// <summary>
        /// Yields unit ids only; use GetUnitById to fetch a unit's data.
        /// </summary>
        IEnumerable<long> GetAllChildUnits();
        List<GTComputerEntity> GetAllComputer();
        IEnumerable<GTSimpleGroupEntryDto> GetAllComputerAsList();
        IEnumerable<GTComputerGroupEntity> GetAllComputerGroups();
        /// <summary>
        /// The ...NotInGroup methods that take a GTSimpleGroupDto work from the group object, while
        /// the Named... variants take only the group id.
        /// </summary>
        IEnumerable<GTSimpleGroupEntryDto> GetAllComputerNotInGroupAsList(GTSimpleGroupDto group);
        List<GTAccessGroupMemberEntity> GetAllGroupMembers();
        List<GARDENORLicServer> GetAllGardenorLicServer();
        IEnumerable<GTGardenorStatusEntity> GetAllGardenorStati();
        List<GTLdapQueryEntity> GetAllLdapQuery();
        IEnumerable<GTSimpleGroupEntryDto> GetAllNamedComputerNotInGroupAsList(long groupId);
        IEnumerable<GTSimpleGroupEntryDto> GetAllNamedUsersNotInGroupAsList(long groupId);
        List<GTTblProjectEnvAddDto> GetAllProjectenvadd();
        List<GTRoleProjectDto> GetAllProjectRights();
        List<GTCreoProjectDto> GetAllProjects();
        IEnumerable<GTSimpleProjectDto> GetAllProjectsNotInProjectGroup(long groupId);
        List<GTRoleRightDto> GetAllRightGroupsRights();
        List<GTTreeViewUnitItemDto> GetAllRootUnits();
        List<GTShadowUserEntity> GetAllShadowUsers();
        List<GTSyncServerDto> GetAllSyncServer();
        /// <summary>
        /// GetSysEnvs further down has the same return type.
        /// </summary>
        List<IGTStandardSystemEnvs> GetAllSystemEnv();
        List<GTTblSystemEnvAddDto> GetAllSystemEnvAdd();
        IEnumerable<GTUnitDto> GetAllUnits();
        IEnumerable<string> GetAllUnitTypes();
        List<GTUserEntity> GetAllUser();
        IEnumerable<GTUserGroupEntity> GetAllUserGroup();
        List<GTUserRightGroupAssocEntity> GetAllUserRightGroups();
        IEnumerable<GTSimpleGroupEntryDto> GetAllUsersAsList();
        IEnumerable<GTSimpleGroupEntryDto> GetAllUsersNotInGroupAsList(GTSimpleGroupDto group);
        IEnumerable<GTSimpleGroupEntryDto> GetAllUsersNotInUnitAsList();
        IEnumerable<string> GetChildTypes(long id);
        /// <summary>
        /// Returns a single child unit chosen by ancestor id and a level number, not a list like
        /// GetChildUnits.
        /// </summary>
        GTTreeViewUnitItemDto GetChildUnit(long ancestorId, long level);
        IEnumerable<GTTreeViewUnitItemDto> GetChildUnits(long id);
        IEnumerable<string> GetComputerForProject(long intProjectId, JalleMexType prjType);
        IEnumerable<GTComputerEntity> GetComputerForUnit(long unitId);
        GTComputerGroupEntity GetComputerGroup(long id);
        /// <summary>
        /// Takes no argument, so the current machine is determined inside the implementation;
        /// GetUserGroupForCurrentUser does the same for the user.
        /// </summary>
        GTComputerGroupEntity GetComputerGroupForCurrentMachine();
        IEnumerable<GTSimpleGroupDto> GetComputerGroupsAsList();
        IEnumerable<GTSimpleGroupEntryDto> GetComputerGroupsEntriesAsList(long id);
        IEnumerable<GTConfigGroup> GetConfigGroups();
        /// <summary>
        /// Returns one GARDENORLicServer object.
        /// </summary>
        GARDENORLicServer GetCurrentLicServers();
        GTShadowCustomGroupEntity GetCustomAuthGroupById(long groupId);
        IEnumerable<GTShadowCustomGroupEntity> GetCustomAuthGroups(long roleId);
        IEnumerable<string> GetCustomAuthGroupsForProject(long intProjectId, JalleMexType prjType);
        IEnumerable<string> GetCustomAuthGroupsForUnit(long unitId);
        /// <summary>
        /// The user is passed here as a string id, while GetUserById takes a long.
        /// </summary>
        IEnumerable<string> GetCustomAuthGroupsForUser(string userId);
        IEnumerable<GTTblSystemEnvAddDto> GetEnvSettings(long systemEnvId);
        IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForComputer(string machineName);
        IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForUnit(long currentUnitIntId);
        IEnumerable<GTTblSystemEnvAddDto> GetEnvSettingsForUser(string userName);
        IEnumerable<GTRoleRightDto> GetEverybodyRights();
        GTFreeStyleProjectDto GetFreeStyleProjectById(long id);
        List<GTFreeStyleProjectDto> GetFreeStyleProjects();
        List<GTCustomProjectGroupAssocEntity> GetGroupsForGrouping(long id, JalleMexType projectType);
        GARDENORLicServer GetGardenorLicServer(long envId);
        IEnumerable<string> GetLdapForUnit(long unitId);
        IEnumerable<GTLdapQueryEntity> GetLdapQueries(long groupId);
        IEnumerable<string> GetLdapQueriesForProject(long intProjectId, JalleMexType prjType);
        IEnumerable<GTSimpleGroupEntryDto> GetNamedComputerGroupsEntriesAsList(long id);
        IEnumerable<GTSimpleGroupEntryDto> GetNamedUserGroupsEntriesAsList(long id);
        /// <summary>
        /// The project kind is passed as a System.Type, not as a JalleMexType.
        /// </summary>
        IEnumerable<GTTblProjectEnvAddDto> GetPrjEnvSettings(long prjId, Type t);
        /// <summary>
        /// The global:: prefix avoids resolving Shared to GARDENOR.Shared, as in the delete
        /// contract.
        /// </summary>
        Dictionary<string, List<global::Shared.DApp.IJalleMexConfiguration>> GetProjectForUser(string userName);
        IEnumerable<JalleMexGroupingDto> GetProjectGrouping();
        List<GTCustomProjectGroupAssocEntity> GetProjectGroupingAssoc();
        IEnumerable<GTSimpleProjectDto> GetProjectGroupsEntriesAsList(long groupId);
        List<GTCustomProjectGroupAssocEntity> GetProjectsForCustomGroup(long customGroupId);
        IEnumerable<GTSimpleProjectDto> GetProjectsForCustomGroupAsSimpleGroup(long groupIntId);
        IEnumerable<GTRoleProjectDto> GetProjectsForRole(long groupId);
        /// <summary>
        /// The id is paired with a GTAccessGroupType, as in GetAccessGroupForGroup.
        /// </summary>
        IEnumerable<GTPsfKeyUsageDto> GetPsfKeyUsage(long id, GTAccessGroupType type);
        IEnumerable<GTRoleRightDto> GetRightGroupRights(long groupId);
        GTShadowUserEntity GetShadowUser(string sid);
        GTSyncServerDto GetSyncServer(long id);
        List<GTSyncServerDto> GetSyncServers();
        List<IGTStandardSystemEnvs> GetSysEnvs();
        /// <summary>
        /// The caller picks the result type I. It must be a reference type that implements
        /// IGTHasIdentifier, so null is a valid value for the implementation to return.
        /// </summary>
        I GetSystemEnvForComputer<I>(string machineName) where I : class, IGTHasIdentifier;
        I GetSystemEnvForUser<I>(string userName) where I : class, IGTHasIdentifier;
        GTUnitDto GetUnitById(long id);
        GTUnitDto GetUnitGroup(long configGroupId);
        GTUserEntity GetUserById(long userId);
        GTUserEntity GetUserByName(string userName);
        GTUserGroupEntity GetUserGroup(long id);
        GTUserGroupEntity GetUserGroupForCurrentUser();
        IEnumerable<GTUserGroupEntity> GetUserGroups();
        IEnumerable<GTSimpleGroupDto> GetUserGroupsAsList();
        IEnumerable<GTSimpleGroupEntryDto> GetUserGroupsEntriesAsList(long id);
        IEnumerable<GTRoleRightDto> GetUserRights(string userName);
        IEnumerable<GTRoleRightDto> GetUserRightsForAuthGroup(string userId);
        IEnumerable<GTRoleRightDto> GetUserRightsForComputer(string name);
        IEnumerable<GTRoleRightDto> GetUserRightsForLdap();
        IEnumerable<GTShadowCustomUserEntity> GetUsersForCustomAuthGroup(string groupId);
        IEnumerable<string> GetUsersForProject(long intProjectId, JalleMexType prjType);
        IEnumerable<GTUserEntity> GetUsersForUnit(long unitId);
        /// <summary>
        /// Returns a bool and takes no input; the entries themselves come from GetAllLdapQuery or
        /// GetLdapQueries.
        /// </summary>
        bool HasLdapQueries();
        /// <summary>
        /// T is unconstrained and separate from the System.Type argument, so a caller supplies both
        /// the type argument and a Type value.
        /// </summary>
        void ResetCache<T>(Type type);
        bool UsernameExists(long ownId, string name);
    }
}
