/*
 * Deletes rows from the database context `Entities` and keeps the in-memory lists in `Cache`
 * matching them. Most methods remove matching items from a cache list, stage removals on the
 * context, and commit once with `SaveChanges`, so the staged removals in one call are committed
 * together. Many bodies sit in a try block whose catch discards the exception, so a failed delete
 * gives the caller no signal. Other methods let `InvalidOperationException` reach the caller when
 * `Find` returns null. Group deletes also remove the linked system environment. Two private
 * helpers do shared work: `DeleteGroupReferences` stages environment removals without committing
 * them, and `RemoveFromRole` removes access-group memberships.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database.Model.System;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;

namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// Database operation to delete things
    /// </summary>
    public abstract class GTDataBaseDelete : GTDataBaseUpdate
    {

        /// <summary>
        /// Clears every computer group, with its linked environment and that environment's extra
        /// settings, then commits everything in one `SaveChanges`.
        /// </summary>
        public override void ClearComputerGroups()
        {
            try
            {
                // Takes a snapshot with `ToList`, so the loop does not enumerate the set it
                // removes from.
                List<GTComputerGroupEntity> deletionList = Entities.TblComputergroup.ToList();
                foreach (GTComputerGroupEntity group in deletionList)
                {
                    // Only stages removals. They are committed by the `SaveChanges` after the
                    // loop, and a group with no environment id is skipped.
                    DeleteGroupReferences(group.IntSystemEnvId);
                    Cache.TblComputergroupDto.Remove(MapTo<GTComputerGroupEntity, GTComputerGroupEntity>(group));
                    Entities.TblComputergroup.Remove(group);

                }
                // The list is set to null after the loop instead of being left empty, so later
                // readers of this property get null.
                Cache.TblComputergroupDto = null;
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Empties the computer cache, then removes every computer row. Any exception is discarded,
        /// even if the cache was already cleared.
        /// </summary>
        public override void ClearComputers()
        {
            try
            {
                Cache.TblComputerDto.Clear();
                Entities.TblComputer.RemoveRange(Entities.TblComputer.ToList());
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Works like `ClearComputerGroups`, but `Cache.TblUsergroupDto` is kept after the
        /// per-group removals instead of being set to null.
        /// </summary>
        public override void ClearUserGroups()
        {
            try
            {

                List<GTUserGroupEntity> deletionList = Entities.TblUsergroup.ToList();
                foreach (GTUserGroupEntity group in deletionList)
                {
                    DeleteGroupReferences(group.IntSystemEnvId);
                    Cache.TblUsergroupDto.Remove(MapTo<GTUserGroupEntity, GTUserGroupEntity>(group));
                    Entities.TblUsergroup.Remove(group);
                }
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Empties the user cache and removes every user row. Any exception is discarded.
        /// </summary>
        public override void ClearUsers()
        {
            try
            {
                Cache.TblUserDto.Clear();
                Entities.TblUser.RemoveRange(Entities.TblUser.ToList());
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }


        /// <summary>
        /// Removes the access group, its member rows and its usage rows, all matched on the group's
        /// `IntId`. Filters that match nothing remove nothing and raise no error.
        /// </summary>
        public override void DeleteAccessGroup(GTTblAccessGroupDto groupToDelete)
        {
            try
            {
                Cache.TblAccessGroupDto.RemoveAll(x => x.IntId == groupToDelete.IntId);
                Entities.TblAccessGroup.RemoveRange(Entities.TblAccessGroup.Where(x => x.IntId == groupToDelete.IntId));
                Cache.TblAccessGroupMembersDto.RemoveAll(x => x.IntGroupId == groupToDelete.IntId);
                Entities.TblAccessGroupMembers.RemoveRange(Entities.TblAccessGroupMembers.Where(x => x.IntGroupId == groupToDelete.IntId));
                Cache.TblAccessGroupUsageDto.RemoveAll(x => x.GroupId == groupToDelete.IntId);
                Entities.TblAccessGroupUsage.RemoveRange(Entities.TblAccessGroupUsage.Where(x => x.GroupId == groupToDelete.IntId));
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// The access type comes from the caller, while `RemoveComputerFromRole` and
        /// `RemoveUserFromRole` fix it to Computer and User.
        /// </summary>
        public override void DeleteAuthGroupAssoc(long groupId, long roleId, GTAccessType accessType)
        {
            RemoveFromRole(groupId, roleId, accessType);
        }

        /// <summary>
        /// Not wrapped in try: for an unknown id the cache entry is already removed when `Find`
        /// yields null and `InvalidOperationException` is thrown.
        /// </summary>
        public override void DeleteComputer(long id)
        {
           Cache.TblComputerDto.RemoveAll(x => x.IntComputerId == id);
           Entities.TblComputer.Remove(Entities.TblComputer.Find(id) ?? throw new InvalidOperationException());
           Entities.SaveChanges();
        }

        /// <summary>
        /// A missing group throws inside the try and is discarded, so nothing is removed. Unlike
        /// `DeleteGroupReferences`, the environment's extra-settings rows are not touched here.
        /// </summary>
        public override void DeleteComputerGroup(long id)
        {
            try
            {
                GTComputerGroupEntity entity = Entities.TblComputergroup.Find(id) ?? throw new InvalidOperationException();
                GTTblSystemEnv systemEnvEntity = Entities.TblSystemenv.Find(entity.IntSystemEnvId);

                // The environment with id 1 is skipped, so it is never removed by this method even
                // when a group points to it.
                if (systemEnvEntity != null && systemEnvEntity.AsInterface().Id != 1)
                {
                    Cache.TblSystemenvDto.RemoveAll(x => x.Id == systemEnvEntity.AsInterface().Id);
                    Entities.TblSystemenv.Remove(systemEnvEntity);
                }
                Cache.TblComputergroupDto.RemoveAll(x => x.IntComputerGroupId == entity.IntComputerGroupId);
                Entities.TblComputergroup.Remove(entity);
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }


        /// <summary>
        /// Returns true once the commit succeeds, and false on any exception, including an id with
        /// no row.
        /// </summary>
        public override bool DeleteEnvSetting(GTTblSystemEnvAddDto itemToDelete)
        {
            try
            {
                Cache.TblSystemenvaddDto.RemoveAll(x => x.IntSystemEnvAddId == itemToDelete.IntSystemEnvAddId);
                Entities.TblSystemenvadd.Remove(Entities.TblSystemenvadd.Find(itemToDelete.IntSystemEnvAddId) ?? throw new InvalidOperationException());
                Entities.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override GTFreeStyleProjectDto DeleteFreeStyleProjectById(long id)
        {
            // `Remove` returns the removed entity, and it is mapped to a DTO after the commit.
            GTFreeStyleProjectEntity result = Entities.TblFreeStyleProject.Remove(Entities.TblFreeStyleProject.Find(id) ?? throw new InvalidOperationException());
            Cache.TblFreeStyleProjectDto.RemoveAll(x => x.IntId == id);
            Entities.SaveChanges();
            return MapTo<GTFreeStyleProjectEntity, GTFreeStyleProjectDto>(result);
        }

        /// <summary>
        /// Removes only the grouping row. Association rows in `TblCustomProjectGroupAssociation`
        /// are not touched here.
        /// </summary>
        public override void DeleteProjectGrouping(JalleMexGroupingDto key)
        {
            try
            {
                Cache.ProjectGroupingDto.RemoveAll(x => x.IntId == key.IntId);
                Entities.TblCustomProjectGroup.Remove(Entities.TblCustomProjectGroup.Find(key.IntId) ?? throw new InvalidOperationException());
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Looks the row up by the entry's id and returns early if it is missing, leaving the cache
        /// as it is. The cache removal uses the passed object itself.
        /// </summary>
        public override void DeleteQueryString(GTLdapQueryEntity entry)
        {
            try
            {
                GTLdapQueryEntity entityToRemove = Entities.TblLdapQuery.Find(entry.IntId);
                if (entityToRemove == null) return;
                Entities.TblLdapQuery.Remove(entityToRemove);
                Cache.TblLdapQueryDto.Remove(entry);
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Same as `DeleteQueryString`, but the cache item is found by id, and a query that is not
        /// cached is skipped.
        /// </summary>
        public override void DeleteQueryStringById(long queryId)
        {
            try
            {
                GTLdapQueryEntity entityToRemove = Entities.TblLdapQuery.Find(queryId);
                if (entityToRemove == null) return;
                Entities.TblLdapQuery.Remove(entityToRemove);
                GTLdapQueryEntity cacheEntityToRemove = Cache.TblLdapQueryDto.Find(x => x.IntId == queryId);
                if (cacheEntityToRemove != null)
                    Cache.TblLdapQueryDto.Remove(cacheEntityToRemove);
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// Ids below 1 return at once. An unknown id throws before the cache is changed.
        /// </summary>
        public override void DeleteSyncServer(long srvIntId)
        {
            if (srvIntId < 1) return;
            Entities.TblSyncserver.Remove(Entities.TblSyncserver.Find(srvIntId) ?? throw new InvalidOperationException());
            Cache.TblSyncserverDto.RemoveAll(x => x.IntId == srvIntId);
            Entities.SaveChanges();
        }

        /// <summary>
        /// The parameter is matched against unit ids. Both caches are set to null rather than
        /// pruned, and the aggregation rows that point at the unit are removed with it.
        /// </summary>
        public override void DeleteUnit(long groupId)
        {
            try
            {
                Cache.TblUnitDto = null;
                Cache.MultiUnitAggregationDto = null;
                Entities.TblUnit.RemoveRange(Entities.TblUnit.Where(x => x.IntId == groupId));
                Entities.TblMultiUnitAggregation.RemoveRange(Entities.TblMultiUnitAggregation.Where(x => x.UnitId == groupId));
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        public override void DeleteUser(long id)
        {
            Entities.TblUser.Remove(Entities.TblUser.Find(id) ?? throw new InvalidOperationException());
            Cache.TblUserDto.RemoveAll(x => x.IntUserId == id);
            Entities.SaveChanges();
        }

        /// <summary>
        /// The same steps as `DeleteComputerGroup` but with no try, so a missing group throws
        /// `InvalidOperationException` to the caller.
        /// </summary>
        public override void DeleteUserGroup(long id)
        {
            GTUserGroupEntity entity = Entities.TblUsergroup.Find(id) ?? throw new InvalidOperationException();
            GTTblSystemEnv systemEnvEntity = Entities.TblSystemenv.Find(entity.IntSystemEnvId);

            if (systemEnvEntity != null && systemEnvEntity.AsInterface().Id != 1)
            {
                Cache.TblSystemenvDto.RemoveAll(x => x.Id == systemEnvEntity.AsInterface().Id);
                Entities.TblSystemenv.Remove(systemEnvEntity);
            }
            Cache.TblUsergroupDto.RemoveAll(x => x.IntUserGroupId == entity.IntUserGroupId);
            Entities.TblUsergroup.Remove(entity);
            Entities.SaveChanges();
        }

        /// <summary>
        /// Detaches the computer from its group in both the cache and the entity. A computer
        /// present in the table but absent from the cache makes `First` throw before the entity
        /// changes.
        /// </summary>
        public override void RemoveComputerFromGroup(long id)
        {
            GTComputerEntity entity = Entities.TblComputer.Find(id);
            if (entity != null)
            {
                Cache.TblComputerDto.First(x => x.IntComputerId == id).IntComputerGroupId = null;
                entity.IntComputerGroupId = null;
            }
            Entities.SaveChanges();
        }

        public override void RemoveComputerFromRole(long cid, long rid)
        {
            RemoveFromRole(cid, rid, GTAccessType.Computer);
        }

        /// <summary>
        /// Recurses depth-first and calls `SaveChanges` on every level. Example: a node with two
        /// leaf children stages the node's row, then each child call commits that child's row
        /// together with anything staged so far, and then the node's own commit runs. After each
        /// removal, aggregation rows whose `UnitId` no longer exists in `TblUnit` are also removed.
        /// `First` throws if the item has no row.
        /// </summary>
        public override void RemoveFromMultiUnitTree(GTTreeViewUnitItem itemToRemove)
        {
            Entities.TblMultiUnitAggregation.Remove(Entities.TblMultiUnitAggregation.First(x => x.IntId == itemToRemove.Id));
            foreach (GTTreeViewUnitItem child in itemToRemove.Children)
            {
                RemoveFromMultiUnitTree(child);
            }
            Entities.TblMultiUnitAggregation.RemoveRange(Entities.TblMultiUnitAggregation.Where(x => !Entities.TblUnit.Select(y => y.IntId).Contains(x.UnitId)));
            Entities.SaveChanges();
            Cache.MultiUnitAggregationDto = null;
        }

        /// <summary>
        /// Removes role–project associations matching all three of role, project id and project
        /// type. The `groupId` argument is compared with `RoleId`.
        /// </summary>
        public override void RemoveProjectFromProjectGroup(long id, JalleMexType prjType, long groupId)
        {

            try
            {
                Cache.RoleProjectDto.RemoveAll(x => x.RoleId == groupId && x.ProjectId == id && x.ProjectType == prjType);
                Entities.TblRoleProjectAssoc.RemoveRange(Entities.TblRoleProjectAssoc.Where(x => x.RoleId == groupId && x.ProjectId == id && x.ProjectType == prjType));
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        public override void RemoveProjFromGrouping(JalleMexGroupingDto currentGrouping, IGTGenericProject selectedPrj)
        {
            try
            {

                // Project types that none of the checks below match stay FreeStyle.
                Type type = selectedPrj.GetType();
                JalleMexType prjType = JalleMexType.FreeStyle;
                // The checks test whether the project's runtime type derives from, or is the same as,
                // each known project class; anything that matches none of them is treated as
                // FreeStyle. The order matters when one listed class derives from another.
                if (typeof(Core.DApp.Creo.GTCreoProject).IsAssignableFrom(type)) prjType = JalleMexType.Creo;
                else if (typeof(Core.DApp.CoCreate.GTModelingProject).IsAssignableFrom(type)) prjType = JalleMexType.Modeling;
                else if (typeof(Core.DApp.SolidWorks.GTSolidWorksProject).IsAssignableFrom(type)) prjType = JalleMexType.SolidWorks;
                else if (typeof(Core.DApp.Inventor.GTInventorProject).IsAssignableFrom(type)) prjType = JalleMexType.Inventor;
                else if (typeof(Core.DApp.AutoCad.GTAutoCadProject).IsAssignableFrom(type)) prjType = JalleMexType.AutoCad;
                // The type is part of the key, so a project with the same id but a different type
                // keeps its association.
                Cache.CustomProjectGroupAssociationDto.RemoveAll(x => x.CpgId == currentGrouping.IntId && x.PrjId == selectedPrj.Id && x.PrjType == prjType);
                Entities.TblCustomProjectGroupAssociation.RemoveRange(Entities.TblCustomProjectGroupAssociation.Where(x => x.CpgId == currentGrouping.IntId && x.PrjId == selectedPrj.Id && x.PrjType == prjType));
                Entities.SaveChanges();
            }
            catch { /* ignored */ }
        }

        /// <summary>
        /// A user present in the table but not in the cache makes `Find` yield null, and the
        /// assignment throws before the entity is changed.
        /// </summary>
        public override void RemoveUserFromGroup(long id)
        {
            GTUserEntity entity = Entities.TblUser.Find(id);
            if (entity != null)
            {
                Cache.TblUserDto.Find(x => x.IntUserId == id).IntUserGroupId = null;
                entity.IntUserGroupId = null;
            }
            Entities.SaveChanges();
        }

        /// <summary>
        /// The database removal is staged first. The cache removal is in its own try because
        /// `First` throws when no cached item matches, and the commit runs either way.
        /// </summary>
        public override void RemoveUserFromRightGroup(long userId, long groupId)
        {
            Entities.TblUserRightGroupAssociation.RemoveRange(Entities.TblUserRightGroupAssociation.Where(x => x.IntRightGroupId == groupId && x.IntUserId == userId));

            try
            {
                Cache.TblUserRightGroupAssociationDto.Remove(Cache.TblUserRightGroupAssociationDto.First(x => x.IntRightGroupId == groupId && x.IntUserId == userId));
            }
            catch {/* ignored */}
            Entities.SaveChanges();
        }

        public override void RemoveUserFromRole(long uid, long rid)
        {
            RemoveFromRole(uid, rid, GTAccessType.User);
        }


        #region Private methods

        /// <summary>
        /// Stages removal of one environment and its extra settings without committing them; the
        /// caller's `SaveChanges` does that. A null id returns at once. If the environment is not
        /// cached, the throw happens before anything is removed. If it is cached but has no row,
        /// only the cache entries are removed.
        /// </summary>
        private void DeleteGroupReferences(long? systemEnvId)
        {
            if (systemEnvId == null) return;
            try
            {
                Cache.TblSystemenvDto.Remove(Cache.TblSystemenvDto.Find(x => x.Id == systemEnvId) ?? throw new InvalidOperationException());
                Cache.TblSystemenvaddDto.RemoveAll(x => x.IntSystemEnvId == systemEnvId);
                Entities.TblSystemenv.Remove(Entities.TblSystemenv.Find(systemEnvId) ?? throw new InvalidOperationException());
                Entities.TblSystemenvadd.RemoveRange(Entities.TblSystemenvadd.Where(x => x.IntSystemEnvId == systemEnvId));
            }
            catch { /* ignored */ }
        }


        /// <summary>
        /// `First` throws when no membership matches the member, group and access type. That
        /// exception, like any other here, is logged at debug level instead of reaching the caller.
        /// </summary>
        private void RemoveFromRole(long uid, long rid, GTAccessType type)
        {
            try
            {
                GTAccessGroupMemberEntity entity = Entities.TblAccessGroupMembers.First(x => x.IntGroupId == rid && x.IntMemberId == uid && (x.AccessType == type));
                if (entity == null) return;
                // The cache entry is removed before the entity, and the lookup throws if the
                // membership exists in the table but not in the cache.
                Cache.TblAccessGroupMembersDto.Remove(Cache.TblAccessGroupMembersDto.First(x => x.IntGroupId == rid && x.IntMemberId == uid && (x.AccessType == type)));
                Entities.TblAccessGroupMembers.Remove(entity);
                Entities.SaveChanges();
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }
        #endregion

    }
}
