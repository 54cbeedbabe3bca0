/*
 * Declares one parameterless Create...Cache method per record set, each returning a List of that
 * set's element type, so a caller builds an in-memory copy by calling the methods it needs. The
 * sets cover access groups with their usages and members, computers, users, shadow and custom
 * users and groups, units, projects of several kinds, environment settings, and license and sync
 * servers. No method takes input, so this interface offers no way to filter or page a set.
 */
using System.Collections.Generic;
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;
using Shared.DB.DTO;

namespace GARDENOR.Shared.DB
{
    public interface IGTDataBaseCache
    {
        /// <summary>
        /// This method and the other system-environment methods return interface types rather than
        /// DTOs, so callers work through those interfaces only.
        /// </summary>
        List<IGTAcadSystemEnvs> CreateAcadSystemEnvCache();
        List<GTTblAccessGroupDto> CreateAccessGroupsCache();
        List<GTAccessGroupUsageEntity> CreateAccessGroupUsagesCache();
        List<IGTCedSystemEnvs> CreateCedSystemEnvCache();
        List<GTComputerEntity> CreateComputerCache();
        List<GTComputerGroupEntity> CreateComputerGroupsCache();
        List<GTCreoLicFilesDto> CreateCreoLicFilesCache();
        List<GTCreoLicServerDto> CreateCreoLicServerCache();
        List<IGTCreoSystemEnvs> CreateCreoSystemEnvCache();
        /// <summary>
        /// The element type is GTCustomProjectGroupAssocEntity, an entity rather than a DTO.
        /// </summary>
        List<GTCustomProjectGroupAssocEntity> CreateCustomProjectGroupAssociationDtoCache();
        List<GTCustomUserGroupAssocEntity> CreateCustomUserGroupAssocCache();
        List<GTFreeStyleProjectDto> CreateFreeStyleProjectEntityCache();
        List<GTAccessGroupMemberEntity> CreateGroupMembersCache();
        List<GARDENORLicServer> CreateGardenorLicServerCache();
        List<GTGardenorStatusEntity> CreateGardenorStatiCache();
        List<GTTblInvContentCenterLibDto> CreateInvContentCenterLibCache();
        List<GTTblInvProjectPathLibDto> CreateInvProjectPathLibCache();
        List<GTTblInvProteinLibDto> CreateInvProteinLibCache();
        List<IGTInvSystemEnvs> CreateInvSystemEnvCache();
        List<GTLdapQueryEntity> CreateLdapQueryCache();
        List<GTMultiUnitEntity> CreateMultiUnitUnitAggregationDtoCache();
        /// <summary>
        /// Five methods return List&lt;GTTblProjectEnvAddDto&gt;: this one and the
        /// Tbl...ProjectEnvAdd methods further down. The element type alone does not tell which set
        /// a list came from, so keep track of the method that produced it.
        /// </summary>
        List<GTTblProjectEnvAddDto> CreateProjectenvaddCache();
        List<JalleMexGroupingDto> CreateProjectGroupingCache();
        List<GTCreoProjectDto> CreateProjectsCache();
        List<GTRoleProjectDto> CreateRoleProjectDtoCache();
        List<GTRoleRightDto> CreateRoleRightDtoCache();
        List<GTShadowCustomGroupEntity> CreateShadowCustomGroupCache();
        List<GTShadowCustomUserEntity> CreateShadowCustomUserCache();
        List<GTShadowUserEntity> CreateShadowUsersCache();
        List<IGTSwxSystemEnvs> CreateSwxSystemEnvCache();
        List<GTSyncServerDto> CreateSyncServerCache();
        List<GTTblSystemEnvAddDto> CreateSystemEnvAddCache();
        List<IGTStandardSystemEnvs> CreateSystemEnvCache();
        List<IGTAcadProject> CreateTblAutoCadProjectCache();
        List<GTTblProjectEnvAddDto> CreateTblAutoCadProjectEnvAddCache();
        List<GTTblCedProjectDTO> CreateTblCedProjectCache();
        List<GTTblProjectEnvAddDto> CreateTblCedProjectEnvAddCache();
        List<IGTInvProject> CreateTblInventorProjectCache();
        List<GTTblProjectEnvAddDto> CreateTblInventorProjectEnvAddCache();
        List<GTPsfFileAggregationEntity> CreateTblPsfFileGroupAggregationCache();
        List<IGTSwxProject> CreateTblSolidWorksProjectCache();
        List<GTTblProjectEnvAddDto> CreateTblSolidWorksProjectEnvAddCache();
        List<GTUnitDto> CreateUnitsCache();
        List<GTUserEntity> CreateUserCache();
        List<GTUserGroupEntity> CreateUserGroupCache();
        List<GTUserRightGroupAssocEntity> CreateUserRightGroupsCache();
    }
}
