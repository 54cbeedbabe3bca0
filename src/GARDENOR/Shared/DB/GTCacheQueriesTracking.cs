/*
 * Builds each cache of the current database as a fresh list that is read from one table of the
 * ElrotraEntities context. Every Create method hands a table selector to Load, which sends the
 * table through the overridable Query hook and runs it. The rows then come back in one of three
 * ways: as the entities themselves, as their interface views through AsInterface, or mapped to DTO
 * lists by GTGlobals.Mapper through Map. The only shared state is _db, and each call reads its
 * Entities property again rather than keeping a context.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Database.Model.System;
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using Shared.DB.DTO;
using Shared.DB.Model;

namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// Loads the caches of the database with the rows attached to the context, so that an admin
    /// can edit and save them. The context is read on every call, since each database change
    /// replaces it; with no database open every list is empty.
    /// </summary>
    public class GTCacheQueriesTracking : IGTDataBaseCache
    {
        /// <summary>
        /// Holds the database whose current context every load reads; nothing here caches the
        /// context or its rows between calls.
        /// </summary>
        private readonly GTAbstractDataBase _db;

        public GTCacheQueriesTracking(GTAbstractDataBase db)
        {
            _db = db;
        }

        /// <summary>
        /// Every load passes through this hook. Here it returns the set unchanged, so rows come
        /// back with Entity Framework's default change tracking, while a subclass can alter or
        /// narrow the query for all caches at once.
        /// </summary>
        protected virtual IQueryable<T> Query<T>(DbSet<T> set) where T : class => set;

        /// <summary>
        /// With no context open the result is a new empty list, never null. Otherwise ToList runs
        /// the query once, so each call makes one database read and returns a new list.
        /// </summary>
        private List<T> Load<T>(System.Func<ElrotraEntities, DbSet<T>> set) where T : class =>
            _db.Entities == null ? new List<T>() : Query(set(_db.Entities)).ToList();

        /// <summary>
        /// Loads first and maps the whole entity list in one call. With no database the mapper
        /// receives an empty list, so the caller still gets a list.
        /// </summary>
        private List<TD> Map<T, TD>(System.Func<ElrotraEntities, DbSet<T>> set) where T : class =>
            GTGlobals.Mapper.Map<List<TD>>(Load(set));

        /// <summary>
        /// AsInterface runs only after ToList has materialised the rows, so this projection happens
        /// in memory, not in the SQL query.
        /// </summary>
        public List<IGTAcadSystemEnvs> CreateAcadSystemEnvCache() => Load(x => x.TblAcadSystemEnv).Select(x => x.AsInterface()).ToList();
        /// <summary>
        /// This is the mapped pattern: the caller receives GTTblAccessGroupDto objects rather than
        /// the GTTblAccessGroup rows read from the context.
        /// </summary>
        public List<GTTblAccessGroupDto> CreateAccessGroupsCache() => Map<GTTblAccessGroup, GTTblAccessGroupDto>(x => x.TblAccessGroup);
        public List<GTAccessGroupUsageEntity> CreateAccessGroupUsagesCache() => Load(x => x.TblAccessGroupUsage);
        public List<IGTCedSystemEnvs> CreateCedSystemEnvCache() => Load(x => x.TblCedSystemEnv).Select(x => x.AsInterface()).ToList();
        public List<GTComputerEntity> CreateComputerCache() => Load(x => x.TblComputer);
        public List<GTComputerGroupEntity> CreateComputerGroupsCache() => Load(x => x.TblComputergroup);
        public List<GTCreoLicFilesDto> CreateCreoLicFilesCache() => Map<GTTblCreoLicFiles, GTCreoLicFilesDto>(x => x.TblCreoLicFiles);
        public List<GTCreoLicServerDto> CreateCreoLicServerCache() => Map<GTTblCreoLicServer, GTCreoLicServerDto>(x => x.TblCreoLicServer);
        public List<IGTCreoSystemEnvs> CreateCreoSystemEnvCache() => Load(x => x.TblCreoSystemEnv).Select(x => x.AsInterface()).ToList();
        /// <summary>
        /// Although the method name ends in Dto, it returns the loaded entities unmapped.
        /// </summary>
        public List<GTCustomProjectGroupAssocEntity> CreateCustomProjectGroupAssociationDtoCache() => Load(x => x.TblCustomProjectGroupAssociation);
        public List<GTCustomUserGroupAssocEntity> CreateCustomUserGroupAssocCache() => Load(x => x.TblCustomUserGroupAssoc);
        public List<GTFreeStyleProjectDto> CreateFreeStyleProjectEntityCache() => Map<GTFreeStyleProjectEntity, GTFreeStyleProjectDto>(x => x.TblFreeStyleProject);
        public List<GTAccessGroupMemberEntity> CreateGroupMembersCache() => Load(x => x.TblAccessGroupMembers);
        public List<GARDENORLicServer> CreateGardenorLicServerCache() => Load(x => x.TblGARDENORLicServer);
        public List<GTGardenorStatusEntity> CreateGardenorStatiCache() => Load(x => x.TblGardenorStatus);
        public List<GTTblInvContentCenterLibDto> CreateInvContentCenterLibCache() => Map<GTTblInvContentCenterLib, GTTblInvContentCenterLibDto>(x => x.TblInvContentCenterLib);
        public List<GTTblInvProjectPathLibDto> CreateInvProjectPathLibCache() => Map<GTTblInvProjectPathLib, GTTblInvProjectPathLibDto>(x => x.TblInvProjectPathLib);
        public List<GTTblInvProteinLibDto> CreateInvProteinLibCache() => Map<GTTblInvProteinLib, GTTblInvProteinLibDto>(x => x.TblInvProteinLib);
        public List<IGTInvSystemEnvs> CreateInvSystemEnvCache() => Load(x => x.TblInvSystemEnv).Select(x => x.AsInterface()).ToList();
        public List<GTLdapQueryEntity> CreateLdapQueryCache() => Load(x => x.TblLdapQuery);
        /// <summary>
        /// This also returns the TblMultiUnitAggregation entities unmapped.
        /// </summary>
        public List<GTMultiUnitEntity> CreateMultiUnitUnitAggregationDtoCache() => Load(x => x.TblMultiUnitAggregation);
        public List<GTTblProjectEnvAddDto> CreateProjectenvaddCache() => Map<GTTblProjectEnvAdd, GTTblProjectEnvAddDto>(x => x.TblProjectenvadd);
        /// <summary>
        /// The rows read here come from TblCustomProjectGroup.
        /// </summary>
        public List<JalleMexGroupingDto> CreateProjectGroupingCache() => Map<GTTblProjectGrouping, JalleMexGroupingDto>(x => x.TblCustomProjectGroup);
        public List<GTCreoProjectDto> CreateProjectsCache() => Map<GTTblProject, GTCreoProjectDto>(x => x.TblProject);
        public List<GTRoleProjectDto> CreateRoleProjectDtoCache() => Map<GTRoleProjectAssoc, GTRoleProjectDto>(x => x.TblRoleProjectAssoc);
        public List<GTRoleRightDto> CreateRoleRightDtoCache() => Map<GTRoleRightAssoc, GTRoleRightDto>(x => x.TblRoleRightAssoc);
        public List<GTShadowCustomGroupEntity> CreateShadowCustomGroupCache() => Load(x => x.TblShadowCustomGroup);
        public List<GTShadowCustomUserEntity> CreateShadowCustomUserCache() => Load(x => x.TblShadowCustomUser);
        public List<GTShadowUserEntity> CreateShadowUsersCache() => Load(x => x.TblShadowUser);
        public List<IGTSwxSystemEnvs> CreateSwxSystemEnvCache() => Load(x => x.TblSwxSystemEnv).Select(x => x.AsInterface()).ToList();
        public List<GTSyncServerDto> CreateSyncServerCache() => Map<GTSyncServer, GTSyncServerDto>(x => x.TblSyncserver);
        public List<GTTblSystemEnvAddDto> CreateSystemEnvAddCache() => Map<GTTblSystemEnvAdd, GTTblSystemEnvAddDto>(x => x.TblSystemenvadd);
        public List<IGTStandardSystemEnvs> CreateSystemEnvCache() => Load(x => x.TblSystemenv).Select(x => x.AsInterface()).ToList();
        public List<IGTAcadProject> CreateTblAutoCadProjectCache() => Load(x => x.TblAutoCadProject).Select(x => x.AsInterface()).ToList();
        /// <summary>
        /// The AutoCAD, CED, Inventor and SolidWorks project env-add tables all map to
        /// GTTblProjectEnvAddDto, as TblProjectenvadd does, so callers see one shape for all of
        /// them.
        /// </summary>
        public List<GTTblProjectEnvAddDto> CreateTblAutoCadProjectEnvAddCache() => Map<GTTblAutoCadProjectEnvAdd, GTTblProjectEnvAddDto>(x => x.TblAutoCadProjectEnvAdd);
        public List<GTTblCedProjectDTO> CreateTblCedProjectCache() => Map<GTTblCedProject, GTTblCedProjectDTO>(x => x.TblCedProject);
        public List<GTTblProjectEnvAddDto> CreateTblCedProjectEnvAddCache() => Map<GTTblCedProjectEnvAdd, GTTblProjectEnvAddDto>(x => x.TblCedProjectEnvAdd);
        public List<IGTInvProject> CreateTblInventorProjectCache() => Load(x => x.TblInventorProject).Select(x => x.AsInterface()).ToList();
        public List<GTTblProjectEnvAddDto> CreateTblInventorProjectEnvAddCache() => Map<GTTblInventorProjectEnvAdd, GTTblProjectEnvAddDto>(x => x.TblInventorProjectEnvAdd);
        public List<GTPsfFileAggregationEntity> CreateTblPsfFileGroupAggregationCache() => Load(x => x.TblPsfFileAggregation);
        public List<IGTSwxProject> CreateTblSolidWorksProjectCache() => Load(x => x.TblSolidWorksProject).Select(x => x.AsInterface()).ToList();
        public List<GTTblProjectEnvAddDto> CreateTblSolidWorksProjectEnvAddCache() => Map<GTTblSolidWorksProjectEnvAdd, GTTblProjectEnvAddDto>(x => x.TblSolidWorksProjectEnvAdd);
        public List<GTUnitDto> CreateUnitsCache() => Map<GTUnit, GTUnitDto>(x => x.TblUnit);
        public List<GTUserEntity> CreateUserCache() => Load(x => x.TblUser);
        public List<GTUserGroupEntity> CreateUserGroupCache() => Load(x => x.TblUsergroup);
        /// <summary>
        /// In this method and every other Load-only method, the list holds the context's own entity
        /// objects. As long as Query is not overridden, that context sees the changes made to them.
        /// </summary>
        public List<GTUserRightGroupAssocEntity> CreateUserRightGroupsCache() => Load(x => x.TblUserRightGroupAssociation);
    }
}
