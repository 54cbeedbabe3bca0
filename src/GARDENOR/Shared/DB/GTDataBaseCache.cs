/*
 * Keeps in-memory lists of database records that are loaded from the database on first use and
 * kept for later reads. Each public property reads its own private field, and when that field is
 * null it asks the factory returned by GTDataBase.GetCacheCreate() to build the list, then stores
 * it. The constructor subscribes the instance to two messenger messages, and both handlers run
 * ClearAllCache, which rebuilds every list at once and overwrites the stored references. The
 * fields are the only shared state: lazy getters, public setters and the bulk reload all write to
 * them.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging;
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using GARDENOR.Messages;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// An instance only receives reload messages after its constructor has registered it, so lists
    /// read from an instance that was never constructed this way are not refreshed when the
    /// database changes.
    /// </summary>
    public class GTDataBaseCache
    {
        /// <summary>
        /// Each field stays null until its property is first read, a setter assigns it, or
        /// ClearAllCache fills it, and null always means that the next read goes back to the
        /// factory.
        /// </summary>
        private List<GTRoleProjectDto> _roleProjectDto;
        private List<GTRoleRightDto> _roleRightDto;
        private List<IGTAcadSystemEnvs> _tblAcadSystemEnv;


        private List<GTTblAccessGroupDto> _tblAccessGroupDto;
        private List<GTAccessGroupMemberEntity> _tblAccessGroupMembersDto;
        private List<GTAccessGroupUsageEntity> _tblAccessGroupUsageDto;


        private List<IGTAcadProject> _tblAutoCadProjectDto;


        /// <summary>
        /// Five fields share the element type GTTblProjectEnvAddDto (AutoCad, Ced, Inventor,
        /// SolidWorks and the plain project env-add list), yet each has its own factory method, so
        /// they are separate lists and an edit to one is not seen in the others.
        /// </summary>
        private List<GTTblProjectEnvAddDto> _tblAutoCadProjectEnvAddDto;
        private List<GTTblCedProjectDTO> _tblCedProjectDto;



        private List<GTTblProjectEnvAddDto> _tblCedProjectEnvAddDto;


        private List<IGTCedSystemEnvs> _tblCedSystemEnv;
        private List<GTComputerEntity> _tblComputerDto;
        private List<GTComputerGroupEntity> _tblComputergroupDto;
        private List<GTCreoLicFilesDto> _tblCreoLicFiles;
        private List<GTCreoLicServerDto> _tblCreoLicServer;
        private List<IGTCreoSystemEnvs> _tblCreoSystemEnv;

        private List<GTCustomProjectGroupAssocEntity> _tblCustomProjectGroupAssociationDto;
        /// <summary>
        /// This field backs the ProjectGroupingDto property, not a property named after the field,
        /// so search by the field name when tracing where the grouping list is read.
        /// </summary>
        private List<JalleMexGroupingDto> _tblCustomProjectGroupDto;
        private List<GTCustomUserGroupAssocEntity> _tblCustomUserGroupAssocDto;
        private List<GTFreeStyleProjectDto> _tblFreeStyleProjectDto;
        private List<GARDENORLicServer> _tblGardenorLicServer;
        private List<GTGardenorStatusEntity> _tblGardenorStatusDto;
        private List<GTTblInvContentCenterLibDto> _tblInvContentCenterLibDto;
        private List<IGTInvProject> _tblInventorProjectDto;
        private List<GTTblProjectEnvAddDto> _tblInventorProjectEnvAddDto;
        private List<GTTblInvProjectPathLibDto> _tblInvProjectPathLibDto;
        private List<GTTblInvProteinLibDto> _tblInvProteinLibDto;
        private List<IGTInvSystemEnvs> _tblInvSystemEnv;
        private List<GTLdapQueryEntity> _tblLdapQueryDto;
        private List<GTMultiUnitEntity> _tblMultiUnitAggregationDto;


        /// <summary>
        /// Exposed as TblProjectDto and loaded by CreateProjectsCache, even though its element type
        /// is GTCreoProjectDto.
        /// </summary>
        private List<GTCreoProjectDto> _tblProjectDto;
        private List<GTTblProjectEnvAddDto> _tblProjectenvaddDto;
        private List<GTPsfFileAggregationEntity> _tblPsfFileGroupAggregationDto;
        private List<GTShadowCustomGroupEntity> _tblShadowCustomGroupDto;
        private List<GTShadowCustomUserEntity> _tblShadowCustomUserDto;
        private List<GTShadowUserEntity> _tblShadowUserDto;
        private List<IGTSwxProject> _tblSolidWorksProjectDto;
        private List<GTTblProjectEnvAddDto> _tblSolidWorksProjectEnvAddDto;
        private List<IGTSwxSystemEnvs> _tblSwxSystemEnv;

        private List<GTSyncServerDto> _tblSyncserverDto;
        private List<GTTblSystemEnvAddDto> _tblSystemenvaddDto;
        private List<IGTStandardSystemEnvs> _tblSystemenvDto;

        private List<GTUnitDto> _tblUnitDto;
        private List<GTUserEntity> _tblUserDto;
        private List<GTUserGroupEntity> _tblUsergroupDto;
        private List<GTUserRightGroupAssocEntity> _tblUserRightGroupAssociationDto;


        /// <summary>
        /// Lazy getter pattern repeated by every property below: if _tblAcadSystemEnv is null the
        /// factory's CreateAcadSystemEnvCache runs once and its result is stored and returned; the
        /// second read returns the same list reference without calling the factory. If the factory
        /// returns null, nothing is kept, so every later read calls it again.
        /// </summary>
        public List<IGTAcadSystemEnvs> AcadSystemEnv
        {
            get => _tblAcadSystemEnv ?? (_tblAcadSystemEnv = GTDataBase.GetCacheCreate().CreateAcadSystemEnvCache());
            // Assigning a list replaces the cached one until the next reload message; assigning
            // null makes the next read load it again from the factory.
            set => _tblAcadSystemEnv = value;
        }

        public List<IGTCedSystemEnvs> CedSystemEnv
        {
            get => _tblCedSystemEnv ?? (_tblCedSystemEnv = GTDataBase.GetCacheCreate().CreateCedSystemEnvCache());
            set => _tblCedSystemEnv = value;
        }

        public List<IGTCreoSystemEnvs> CreoSystemEnv
        {
            get => _tblCreoSystemEnv ?? (_tblCreoSystemEnv = GTDataBase.GetCacheCreate().CreateCreoSystemEnvCache());
            set => _tblCreoSystemEnv = value;
        }


        /// <summary>
        /// If the factory throws, the assignment inside the getter never happens, so the field
        /// stays null and the next read tries the load again.
        /// </summary>
        public List<GTCustomProjectGroupAssocEntity> CustomProjectGroupAssociationDto
        {
            get => _tblCustomProjectGroupAssociationDto ?? (_tblCustomProjectGroupAssociationDto =
                GTDataBase.GetCacheCreate().CreateCustomProjectGroupAssociationDtoCache());
            set => _tblCustomProjectGroupAssociationDto = value;
        }

        public List<IGTInvSystemEnvs> InvSystemEnv
        {
            get => _tblInvSystemEnv ?? (_tblInvSystemEnv = GTDataBase.GetCacheCreate().CreateInvSystemEnvCache());
            set => _tblInvSystemEnv = value;
        }


        /// <summary>
        /// The loader name here, CreateMultiUnitUnitAggregationDtoCache, is the same one
        /// ClearAllCache uses, so lazy and bulk loads produce the same list.
        /// </summary>
        public List<GTMultiUnitEntity> MultiUnitAggregationDto
        {
            get => _tblMultiUnitAggregationDto ?? (_tblMultiUnitAggregationDto =
                GTDataBase.GetCacheCreate().CreateMultiUnitUnitAggregationDtoCache());
            set => _tblMultiUnitAggregationDto = value;
        }

        /// <summary>
        /// Backed by _tblCustomProjectGroupDto and loaded by CreateProjectGroupingCache.
        /// </summary>
        public List<JalleMexGroupingDto> ProjectGroupingDto
        {
            get => _tblCustomProjectGroupDto ?? (_tblCustomProjectGroupDto =
                GTDataBase.GetCacheCreate().CreateProjectGroupingCache());
            set => _tblCustomProjectGroupDto = value;
        }


        /// <summary>
        /// Role-to-project and role-to-right lists are cached separately, so code that combines
        /// them may see one list from before a setter call and the other from after it.
        /// </summary>
        public List<GTRoleProjectDto> RoleProjectDto
        {
            get => _roleProjectDto ?? (_roleProjectDto =
                GTDataBase.GetCacheCreate().CreateRoleProjectDtoCache());
            set => _roleProjectDto = value;
        }

        public List<GTRoleRightDto> RoleRightDto
        {
            get => _roleRightDto ?? (_roleRightDto =
                GTDataBase.GetCacheCreate().CreateRoleRightDtoCache());
            set => _roleRightDto = value;
        }

        public List<IGTSwxSystemEnvs> SwxSystemEnv
        {
            get => _tblSwxSystemEnv ?? (_tblSwxSystemEnv = GTDataBase.GetCacheCreate().CreateSwxSystemEnvCache());
            set => _tblSwxSystemEnv = value;
        }

        /// <summary>
        /// The access group, member and usage lists are loaded independently and in no fixed order
        /// on first read, so joining them assumes they came from the same database state, which
        /// holds after ClearAllCache has reloaded all three.
        /// </summary>
        public List<GTTblAccessGroupDto> TblAccessGroupDto
        {
            get => _tblAccessGroupDto ?? (_tblAccessGroupDto = GTDataBase.GetCacheCreate().CreateAccessGroupsCache());
            set => _tblAccessGroupDto = value;
        }


        public List<GTAccessGroupMemberEntity> TblAccessGroupMembersDto
        {
            get => _tblAccessGroupMembersDto ?? (_tblAccessGroupMembersDto =
                GTDataBase.GetCacheCreate().CreateGroupMembersCache());
            set => _tblAccessGroupMembersDto = value;
        }


        public List<GTAccessGroupUsageEntity> TblAccessGroupUsageDto
        {
            get => _tblAccessGroupUsageDto ?? (_tblAccessGroupUsageDto =
                GTDataBase.GetCacheCreate().CreateAccessGroupUsagesCache());
            set => _tblAccessGroupUsageDto = value;
        }

        /// <summary>
        /// The AutoCad project list and the AutoCad env-add list below are loaded by different
        /// factory methods, so one can be read and cached while the other is still null.
        /// </summary>
        public List<IGTAcadProject> TblAutoCadProjectDto
        {
            get => _tblAutoCadProjectDto ?? (_tblAutoCadProjectDto =
                GTDataBase.GetCacheCreate().CreateTblAutoCadProjectCache());
            set => _tblAutoCadProjectDto = value;
        }

        public List<GTTblProjectEnvAddDto> TblAutoCadProjectEnvAddDto
        {
            get => _tblAutoCadProjectEnvAddDto ?? (_tblAutoCadProjectEnvAddDto =
                GTDataBase.GetCacheCreate().CreateTblAutoCadProjectEnvAddCache());
            set => _tblAutoCadProjectEnvAddDto = value;
        }

        public List<GTTblCedProjectDTO> TblCedProjectDto
        {
            get => _tblCedProjectDto ?? (_tblCedProjectDto =
                GTDataBase.GetCacheCreate().CreateTblCedProjectCache());
            set => _tblCedProjectDto = value;
        }

        public List<GTTblProjectEnvAddDto> TblCedProjectEnvAddDto
        {
            get => _tblCedProjectEnvAddDto ?? (_tblCedProjectEnvAddDto =
                GTDataBase.GetCacheCreate().CreateTblCedProjectEnvAddCache());
            set => _tblCedProjectEnvAddDto = value;
        }


        public List<GTComputerEntity> TblComputerDto
        {
            get => _tblComputerDto ?? (_tblComputerDto =
                GTDataBase.GetCacheCreate().CreateComputerCache());
            set => _tblComputerDto = value;
        }

        public List<GTComputerGroupEntity> TblComputergroupDto
        {
            get => _tblComputergroupDto ?? (_tblComputergroupDto =
                GTDataBase.GetCacheCreate().CreateComputerGroupsCache());
            set => _tblComputergroupDto = value;
        }

        /// <summary>
        /// Backed by _tblCreoLicFiles; the property name has the Dto suffix but the field does not.
        /// </summary>
        public List<GTCreoLicFilesDto> TblCreoLicFilesDto
        {
            get => _tblCreoLicFiles ?? (_tblCreoLicFiles = GTDataBase.GetCacheCreate().CreateCreoLicFilesCache());
            set => _tblCreoLicFiles = value;
        }

        public List<GTCreoLicServerDto> TblCreoLicServerDto
        {
            get => _tblCreoLicServer ?? (_tblCreoLicServer = GTDataBase.GetCacheCreate().CreateCreoLicServerCache());
            set => _tblCreoLicServer = value;
        }


        public List<GTCustomUserGroupAssocEntity> TblCustomUserGroupAssocDto
        {
            get => _tblCustomUserGroupAssocDto ?? (_tblCustomUserGroupAssocDto =
                GTDataBase.GetCacheCreate().CreateCustomUserGroupAssocCache());
            set => _tblCustomUserGroupAssocDto = value;
        }


        public List<GTFreeStyleProjectDto> TblFreeStyleProjectDto
        {
            get => _tblFreeStyleProjectDto ?? (_tblFreeStyleProjectDto =
                GTDataBase.GetCacheCreate().CreateFreeStyleProjectEntityCache());
            set => _tblFreeStyleProjectDto = value;
        }


        /// <summary>
        /// Element type is GARDENORLicServer, unlike the Dto and Entity types used by most other
        /// lists.
        /// </summary>
        public List<GARDENORLicServer> TblGardenorLicServer
        {
            get => _tblGardenorLicServer ?? (_tblGardenorLicServer = GTDataBase.GetCacheCreate().CreateGardenorLicServerCache());
            set => _tblGardenorLicServer = value;
        }


        public List<GTGardenorStatusEntity> TblGardenorStatusDto
        {
            // Loaded by CreateGardenorStatiCache. ClearAllCache calls the same method, so lazy
            // loads and reloads return the same kind of list.
            get => _tblGardenorStatusDto ?? (_tblGardenorStatusDto = GTDataBase.GetCacheCreate().CreateGardenorStatiCache());
            set => _tblGardenorStatusDto = value;
        }


        public List<GTTblInvContentCenterLibDto> TblInvContentCenterLibDto
        {
            get => _tblInvContentCenterLibDto ?? (_tblInvContentCenterLibDto =
                GTDataBase.GetCacheCreate().CreateInvContentCenterLibCache());
            set => _tblInvContentCenterLibDto = value;
        }


        public List<IGTInvProject> TblInventorProjectDto
        {
            get => _tblInventorProjectDto ?? (_tblInventorProjectDto =
                GTDataBase.GetCacheCreate().CreateTblInventorProjectCache());
            set => _tblInventorProjectDto = value;
        }

        public List<GTTblProjectEnvAddDto> TblInventorProjectEnvAddDto
        {
            get => _tblInventorProjectEnvAddDto ?? (_tblInventorProjectEnvAddDto =
                GTDataBase.GetCacheCreate().CreateTblInventorProjectEnvAddCache());
            set => _tblInventorProjectEnvAddDto = value;
        }


        public List<GTTblInvProjectPathLibDto> TblInvProjectPathLibDto
        {
            get => _tblInvProjectPathLibDto ?? (_tblInvProjectPathLibDto =
                GTDataBase.GetCacheCreate().CreateInvProjectPathLibCache());
            set => _tblInvProjectPathLibDto = value;
        }

        public List<GTTblInvProteinLibDto> TblInvProteinLibDto
        {
            get => _tblInvProteinLibDto ?? (_tblInvProteinLibDto =
                GTDataBase.GetCacheCreate().CreateInvProteinLibCache());
            set => _tblInvProteinLibDto = value;
        }


        public List<GTLdapQueryEntity> TblLdapQueryDto
        {
            get => _tblLdapQueryDto ?? (_tblLdapQueryDto = GTDataBase.GetCacheCreate().CreateLdapQueryCache());
            set => _tblLdapQueryDto = value;
        }


        /// <summary>
        /// Reads _tblProjectDto, the Creo-typed project list; the AutoCad, Ced, Inventor,
        /// SolidWorks and free-style projects each have their own property.
        /// </summary>
        public List<GTCreoProjectDto> TblProjectDto
        {
            get => _tblProjectDto ?? (_tblProjectDto = GTDataBase.GetCacheCreate().CreateProjectsCache());
            set => _tblProjectDto = value;
        }

        /// <summary>
        /// This is the env-add list paired with TblProjectDto; the CAD-specific env-add lists are
        /// separate properties of the same element type.
        /// </summary>
        public List<GTTblProjectEnvAddDto> TblProjectenvaddDto
        {
            get => _tblProjectenvaddDto ?? (_tblProjectenvaddDto =
                GTDataBase.GetCacheCreate().CreateProjectenvaddCache());
            set => _tblProjectenvaddDto = value;
        }

        public List<GTPsfFileAggregationEntity> TblPsfFileGroupAggregationDto
        {
            get => _tblPsfFileGroupAggregationDto ?? (_tblPsfFileGroupAggregationDto =
                GTDataBase.GetCacheCreate().CreateTblPsfFileGroupAggregationCache());
            set => _tblPsfFileGroupAggregationDto = value;
        }


        public List<GTShadowCustomGroupEntity> TblShadowCustomGroupDto
        {
            get => _tblShadowCustomGroupDto ?? (_tblShadowCustomGroupDto =
                GTDataBase.GetCacheCreate().CreateShadowCustomGroupCache());
            set => _tblShadowCustomGroupDto = value;
        }


        public List<GTShadowCustomUserEntity> TblShadowCustomUserDto
        {
            get => _tblShadowCustomUserDto ?? (_tblShadowCustomUserDto =
                GTDataBase.GetCacheCreate().CreateShadowCustomUserCache());
            set => _tblShadowCustomUserDto = value;
        }

        public List<GTShadowUserEntity> TblShadowUserDto
        {
            get => _tblShadowUserDto ?? (_tblShadowUserDto =
                GTDataBase.GetCacheCreate().CreateShadowUsersCache());
            set => _tblShadowUserDto = value;
        }


        public List<IGTSwxProject> TblSolidWorksProjectDto
        {
            get => _tblSolidWorksProjectDto ?? (_tblSolidWorksProjectDto =
                GTDataBase.GetCacheCreate().CreateTblSolidWorksProjectCache());
            set => _tblSolidWorksProjectDto = value;
        }

        public List<GTTblProjectEnvAddDto> TblSolidWorksProjectEnvAddDto
        {
            get => _tblSolidWorksProjectEnvAddDto ?? (_tblSolidWorksProjectEnvAddDto =
                GTDataBase.GetCacheCreate().CreateTblSolidWorksProjectEnvAddCache());
            set => _tblSolidWorksProjectEnvAddDto = value;
        }


        /// <summary>
        /// Reloaded on every GTDatabaseLoaded or GTClearCacheMessage together with all other lists.
        /// </summary>
        public List<GTSyncServerDto> TblSyncserverDto
        {
            get => _tblSyncserverDto ?? (_tblSyncserverDto = GTDataBase.GetCacheCreate().CreateSyncServerCache());
            set => _tblSyncserverDto = value;
        }

        public List<GTTblSystemEnvAddDto> TblSystemenvaddDto
        {
            get => _tblSystemenvaddDto ?? (_tblSystemenvaddDto =
                GTDataBase.GetCacheCreate().CreateSystemEnvAddCache());
            set => _tblSystemenvaddDto = value;
        }

        /// <summary>
        /// Holds IGTStandardSystemEnvs items; the AutoCad, Ced, Creo, Inventor and SolidWorks
        /// environments are the separate SystemEnv properties near the top of the class.
        /// </summary>
        public List<IGTStandardSystemEnvs> TblSystemenvDto
        {
            get => _tblSystemenvDto ?? (_tblSystemenvDto =
                GTDataBase.GetCacheCreate().CreateSystemEnvCache());
            set => _tblSystemenvDto = value;
        }


        public List<GTUnitDto> TblUnitDto
        {
            get => _tblUnitDto ?? (_tblUnitDto = GTDataBase.GetCacheCreate().CreateUnitsCache());
            set => _tblUnitDto = value;
        }


        /// <summary>
        /// Callers get the cached list itself, so adding or removing items changes what every later
        /// reader of TblUserDto sees until the next reload replaces the reference.
        /// </summary>
        public List<GTUserEntity> TblUserDto
        {
            get => _tblUserDto ?? (_tblUserDto =
                GTDataBase.GetCacheCreate().CreateUserCache());
            set => _tblUserDto = value;
        }

        public List<GTUserGroupEntity> TblUsergroupDto
        {
            get => _tblUsergroupDto ?? (_tblUsergroupDto =
                GTDataBase.GetCacheCreate().CreateUserGroupCache());
            set => _tblUsergroupDto = value;
        }


        /// <summary>
        /// Loaded by CreateUserRightGroupsCache, both here and in ClearAllCache.
        /// </summary>
        public List<GTUserRightGroupAssocEntity> TblUserRightGroupAssociationDto
        {
            get => _tblUserRightGroupAssociationDto ?? (_tblUserRightGroupAssociationDto =
                GTDataBase.GetCacheCreate().CreateUserRightGroupsCache());
            set => _tblUserRightGroupAssociationDto = value;
        }


        /// <summary>
        /// Subscribes this instance to both messages; until one arrives, lists load only on demand
        /// through the getters.
        /// </summary>
        public GTDataBaseCache()
        {
            // A GTDatabaseLoaded message triggers a full rebuild of every cached list.
            GTMessenger.Register<GTDatabaseLoaded>(this, ClearCache);
            // A GTClearCacheMessage triggers the same full rebuild, so senders can refresh the
            // cache without a database load event.
            GTMessenger.Register<GTClearCacheMessage>(this, StartClearCache);
        }

        /// <summary>
        /// Despite its name this does not null the fields: it calls the factory for every list and
        /// stores the new results right away, so all lists are rebuilt eagerly, even ones no caller
        /// has read yet. Callers that kept a reference to an earlier list keep the old contents,
        /// since only the fields are replaced.
        /// </summary>
        private void ClearAllCache()
        {
            // Assignments run one after another; if a factory call throws, the lists assigned
            // above it are already new and the ones below keep their previous values or stay null.
            _tblPsfFileGroupAggregationDto = GTDataBase.GetCacheCreate().CreateTblPsfFileGroupAggregationCache();
            _tblGardenorStatusDto = GTDataBase.GetCacheCreate().CreateGardenorStatiCache();
            _tblCreoLicFiles = GTDataBase.GetCacheCreate().CreateCreoLicFilesCache();
            _tblCreoLicServer = GTDataBase.GetCacheCreate().CreateCreoLicServerCache();
            _tblLdapQueryDto = GTDataBase.GetCacheCreate().CreateLdapQueryCache();
            _tblAccessGroupDto = GTDataBase.GetCacheCreate().CreateAccessGroupsCache();
            _tblAccessGroupUsageDto = GTDataBase.GetCacheCreate().CreateAccessGroupUsagesCache();
            _tblAccessGroupMembersDto = GTDataBase.GetCacheCreate().CreateGroupMembersCache();
            _tblShadowUserDto = GTDataBase.GetCacheCreate().CreateShadowUsersCache();
            _tblUnitDto = GTDataBase.GetCacheCreate().CreateUnitsCache();
            _tblUserRightGroupAssociationDto = GTDataBase.GetCacheCreate().CreateUserRightGroupsCache();
            _tblComputerDto = GTDataBase.GetCacheCreate().CreateComputerCache();
            _tblComputergroupDto = GTDataBase.GetCacheCreate().CreateComputerGroupsCache();
            _tblGardenorLicServer = GTDataBase.GetCacheCreate().CreateGardenorLicServerCache();
            _tblProjectDto = GTDataBase.GetCacheCreate().CreateProjectsCache();
            _tblProjectenvaddDto = GTDataBase.GetCacheCreate().CreateProjectenvaddCache();
            _tblSyncserverDto = GTDataBase.GetCacheCreate().CreateSyncServerCache();
            _tblSystemenvDto = GTDataBase.GetCacheCreate().CreateSystemEnvCache();
            _tblSystemenvaddDto = GTDataBase.GetCacheCreate().CreateSystemEnvAddCache();
            _tblUserDto = GTDataBase.GetCacheCreate().CreateUserCache();
            _tblUsergroupDto = GTDataBase.GetCacheCreate().CreateUserGroupCache();
            _tblFreeStyleProjectDto = GTDataBase.GetCacheCreate().CreateFreeStyleProjectEntityCache();
            _tblMultiUnitAggregationDto = GTDataBase.GetCacheCreate().CreateMultiUnitUnitAggregationDtoCache();
            // Each assignment here must call the same factory method as the matching getter,
            // otherwise lazily loaded and reloaded lists would differ in content.
            _tblCustomProjectGroupAssociationDto =
                GTDataBase.GetCacheCreate().CreateCustomProjectGroupAssociationDtoCache();
            _tblCustomProjectGroupDto = GTDataBase.GetCacheCreate().CreateProjectGroupingCache();
            _tblCedProjectDto = GTDataBase.GetCacheCreate().CreateTblCedProjectCache();
            _tblCedProjectEnvAddDto = GTDataBase.GetCacheCreate().CreateTblCedProjectEnvAddCache();
            _roleRightDto = GTDataBase.GetCacheCreate().CreateRoleRightDtoCache();
            _roleProjectDto = GTDataBase.GetCacheCreate().CreateRoleProjectDtoCache();
            _tblSolidWorksProjectDto = GTDataBase.GetCacheCreate().CreateTblSolidWorksProjectCache();
            _tblSolidWorksProjectEnvAddDto = GTDataBase.GetCacheCreate().CreateTblSolidWorksProjectEnvAddCache();
            _tblInventorProjectDto = GTDataBase.GetCacheCreate().CreateTblInventorProjectCache();
            _tblInventorProjectEnvAddDto = GTDataBase.GetCacheCreate().CreateTblInventorProjectEnvAddCache();
            _tblAcadSystemEnv = GTDataBase.GetCacheCreate().CreateAcadSystemEnvCache();
            _tblAutoCadProjectDto = GTDataBase.GetCacheCreate().CreateTblAutoCadProjectCache();
            _tblAutoCadProjectEnvAddDto = GTDataBase.GetCacheCreate().CreateTblAutoCadProjectEnvAddCache();
            _tblCedSystemEnv = GTDataBase.GetCacheCreate().CreateCedSystemEnvCache();
            _tblCreoSystemEnv = GTDataBase.GetCacheCreate().CreateCreoSystemEnvCache();
            _tblInvSystemEnv = GTDataBase.GetCacheCreate().CreateInvSystemEnvCache();
            _tblSwxSystemEnv = GTDataBase.GetCacheCreate().CreateSwxSystemEnvCache();
            _tblInvProteinLibDto = GTDataBase.GetCacheCreate().CreateInvProteinLibCache();
            _tblInvProjectPathLibDto = GTDataBase.GetCacheCreate().CreateInvProjectPathLibCache();
            _tblInvContentCenterLibDto = GTDataBase.GetCacheCreate().CreateInvContentCenterLibCache();
            _tblShadowCustomUserDto = GTDataBase.GetCacheCreate().CreateShadowCustomUserCache();
            _tblShadowCustomGroupDto = GTDataBase.GetCacheCreate().CreateShadowCustomGroupCache();
            // After this line each of the 46 fields holds whatever its factory returned, which may
            // be null and then gets loaded again on the next property read.
            _tblCustomUserGroupAssocDto = GTDataBase.GetCacheCreate().CreateCustomUserGroupAssocCache();
        }

        /// <summary>
        /// Handler for GTDatabaseLoaded, with the (recipient, message) signature the messenger
        /// expects; neither argument is used.
        /// </summary>
        private void ClearCache(object recipient, GTDatabaseLoaded obj)
        {
            // Reloads all lists so that data read before the database load is not served
            // afterwards.
            ClearAllCache();
        }

        /// <summary>
        /// Handler for GTClearCacheMessage; it ignores the message contents and does the same work
        /// as ClearCache.
        /// </summary>
        private void StartClearCache(object recipient, GTClearCacheMessage message)
        {
            // Same full reload as the database-loaded path, so both messages leave the cache in
            // the same state.
            ClearAllCache();
        }
    }
}
