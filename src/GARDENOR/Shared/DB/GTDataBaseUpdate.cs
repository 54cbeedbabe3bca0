/*
 * Persists edits to computers, users, groups, access-group memberships, role rights, settings and
 * server records through the Entities context, and keeps the in-memory Cache lists in step with
 * what was saved. Most save methods follow one path: for id 0 they add a new entity and call
 * SaveChanges, then read the id the saved entity carries; otherwise they Find the row, copy the
 * incoming values into it (with Entry(...).CurrentValues.SetValues or field by field), call
 * SaveChanges and put a mapped copy into the cache through ReplaceEntityInCache.
 * MakeAdvancedExtensions and ModifyGroupRightRight set their cache list to null instead of
 * patching it. In most methods the database save comes before the cache change, but
 * SaveAccessGroupForGroup, SaveCustomAuthGroup, SaveEnvSetting and SaveLdapQuery change the cache
 * first. Membership rows are written through AddToAccessGroupMember, which saves the row and
 * appends it to the member cache in one step.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Database.Model.Templates.System;
using Database.Model.System;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;

namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// Abstract, so an instance only exists through a derived type; it contributes the update
    /// overrides on top of GTDataBaseCreate.
    /// </summary>
    public abstract class GTDataBaseUpdate : GTDataBaseCreate
    {

        #region UPDATE

        /// <summary>
        /// Sets the computer's group to group.Id, saves, and then replaces the cache entry that has
        /// the same IntComputerId with a mapped copy of the row, or appends the copy when no entry
        /// matches.
        /// </summary>
        public override void AddComputerToGroup(long id, GTSimpleGroupDto group)
        {
            var toEdit = Entities.TblComputer.Find(id);
            if (toEdit != null)
            {
                toEdit.IntComputerGroupId = group.Id;
                
            }
            // SaveChanges runs whether or not the computer was found, so it also commits any other
            // change already pending in the shared Entities context.
            Entities.SaveChanges();

            // The cache receives this mapped object, not the tracked toEdit instance.
            GTComputerEntity changedEntityDto = MapTo<GTComputerEntity, GTComputerEntity>(toEdit);

            ReplaceEntityInCache(changedEntityDto,
                Cache.TblComputerDto,
                Cache.TblComputerDto.Find(x => x.IntComputerId == changedEntityDto.IntComputerId));
        }

        /// <summary>
        /// Adds a membership row with access type Ldap and does not check for an existing one, so
        /// two calls give two rows.
        /// </summary>
        public override void AddLdapToGroup(long id, long groupId)
        {
            AddToAccessGroupMember(id, groupId, GTAccessType.Ldap);
        }

        /// <summary>
        /// Adds a membership row with access type Computer and does not check for an existing row
        /// first.
        /// </summary>
        public override void AddNamedComputerToGroup(long id, long groupId)
        {
            AddToAccessGroupMember(id, groupId, GTAccessType.Computer);
        }

        public override void AddNamedUserToAdmin(long userId)
        {
            try
            {
                // Looks for the access group with id 2 named "Administrator". If it is absent, the
                // role id comes from the first role that has the IsGardenorAdmin right set to true; if
                // no such role exists, First throws and the empty catch ends the call with no
                // change.
                var access = Cache.TblAccessGroupDto.Find(x => x.IntId == 2 && x.TxtGroupName == "Administrator");
                // When the group is found, roleId is always 2, because the Find above matched on
                // IntId == 2.
                var roleId = access?.IntId ?? Cache.RoleRightDto.First(x => x.RightId == (int)GARDENORRight.IsGardenorAdmin && x.TxtValue).RoleId;

                // The duplicate check reads only the cache and ignores the access type, so a row
                // with this member id in that group counts even when its type is Ldap or Computer.
                var alreadyAdmin = Cache.TblAccessGroupMembersDto.Exists(x => x.IntMemberId == userId && x.IntGroupId == roleId);
                if (alreadyAdmin)
                {
                    return;
                }
                AddToAccessGroupMember(userId, roleId, GTAccessType.User);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Adds a membership row with access type User and does not check for an existing one.
        /// </summary>
        public override void AddNamedUserToGroup(long id, long groupId)
        {
            AddToAccessGroupMember(id, groupId, GTAccessType.User);
        }

        /// <summary>
        /// Works the same way as AddComputerToGroup, but on the user table and on IntUserGroupId.
        /// </summary>
        public override void AddUserToGroup(long id, GTSimpleGroupDto group)
        {
            var toEdit = Entities.TblUser.Find(id);
            if (toEdit != null)
            {
                toEdit.IntUserGroupId = group.Id;
                
            }
            Entities.SaveChanges();

            GTUserEntity changedEntityDto = MapTo<GTUserEntity, GTUserEntity>(toEdit);
            ReplaceEntityInCache(changedEntityDto,
                Cache.TblUserDto,
                Cache.TblUserDto.Find(x => x.IntUserId == changedEntityDto.IntUserId));
        }

        /// <summary>
        /// Sets the AdvancedExt status value to 1 and creates the status row when none exists yet.
        /// </summary>
        public override void MakeAdvancedExtensions()
        {
            GTGardenorStatusEntity tmp;
            try
            {
                // First throws when no AdvancedExt row exists, and the catch handles that case by
                // adding a new row with value 1.
                tmp = Entities.TblGardenorStatus.First(x => x.GardenorStatusType == GTGardenorStatus.AdvancedExt);
                tmp.IntValue = 1;
            }
            catch
            {
                tmp = new GTGardenorStatusEntity() { GardenorStatusType = GTGardenorStatus.AdvancedExt, IntValue = 1 };
                Entities.TblGardenorStatus.Add(tmp);
            }

            Entities.SaveChanges();
            // Drops the whole status cache instead of patching it, so the next reader has to
            // rebuild it from the store.
            Cache.TblGardenorStatusDto = null;
        }

        /// <summary>
        /// The cache decides whether a row exists. On an empty match list, toModifyDuplicate[0]
        /// throws and the catch adds a new row. Any other exception in the try, such as First
        /// finding no database row, also ends in the catch, which adds a new row.
        /// </summary>
        public override void ModifyGroupRightRight(long groupId, int rightId, bool value)
        {
            GTRoleRightAssoc item;
            try
            {


                var toModifyDuplicate = Cache.RoleRightDto.Where(x => x != null && x.RoleId == groupId && x.RightId == rightId).ToList();
                var toModify = toModifyDuplicate[0];

                item = Entities.TblRoleRightAssoc.First(x => x.RoleId == groupId && x.RightId == rightId);

                // This changes the cached object itself before it is mapped onto the tracked row.
                toModify.TxtValue = value;
                Entities.Entry(item).CurrentValues.SetValues(MapTo<GTRoleRightDto, GTRoleRightAssoc>(toModify));

                // Any extra rows with the same role and right are deleted by Id. For example,
                // three cache rows for role 5 and right 7 leave the first one updated and the
                // other two removed.
                if (toModifyDuplicate.Count > 1)
                {
                    foreach (var duplicate in toModifyDuplicate.Skip(1))
                    {
                        // Each deletion has its own empty catch, so a duplicate that is missing
                        // from the store does not stop the loop.
                        try
                        {
                            item = Entities.TblRoleRightAssoc.First(x => x.Id == duplicate.Id);
                            Entities.TblRoleRightAssoc.Remove(item);
                        }
                        catch { }
                    }
                }
            }
            catch
            {
                //never been empty
                item = new GTRoleRightAssoc() { Id = 0, RoleId = groupId, RightId = rightId, TxtValue = value };
                // Adds the new row under the given role and right with the requested value.
                Entities.TblRoleRightAssoc.Add(item);
            }

            Entities.SaveChanges();
            // Drops the role-right cache so that it reflects the updated, added or deleted rows
            // only after it is rebuilt.
            Cache.RoleRightDto = null;
        }

        /// <summary>
        /// Keeps at most one usage row per user and type: every existing row for that pair is
        /// removed from both the cache and the store, and a new row is added only when a real group
        /// is given.
        /// </summary>
        public override GTAccessGroupUsageEntity SaveAccessGroupForGroup(long userId, GTTblAccessGroupDto accessGroup, GTAccessGroupType type)
        {
            // The cache entries are removed before the store deletion is saved.
            Cache.TblAccessGroupUsageDto.RemoveAll(x => x.UserId == userId && x.UsageType == type);
            Entities.TblAccessGroupUsage.RemoveRange(
                Entities.TblAccessGroupUsage.Where(
                    x => x.UserId == userId && x.UsageType == type));

            // A null group or IntId -1 means "clear". The deletions are committed, and the
            // returned empty entity is not added to the cache.
            if (accessGroup == null || accessGroup.IntId == -1)
            {
                Entities.SaveChanges();
                return new GTAccessGroupUsageEntity();
            }


            var tmp = new GTAccessGroupUsageEntity
            {
                UserId = userId,
                UsageType = type,
                GroupId = accessGroup.IntId
            };
            // The new usage row is saved together with the deletions above in one SaveChanges.
            Entities.TblAccessGroupUsage.Add(tmp);

            Entities.SaveChanges();

            var newEntityDto = MapTo<GTAccessGroupUsageEntity, GTAccessGroupUsageEntity>(tmp);
            Cache.TblAccessGroupUsageDto.Add(newEntityDto);
            return newEntityDto;
        }

        /// <summary>
        /// For id 0 a blank computer is added and saved first to obtain its IntComputerId, and its
        /// blank copy is appended to the cache. The fields are then filled in and saved a second
        /// time, and the replacement step looks that cache entry up by IntComputerId.
        /// </summary>
        public override GTSimpleGroupEntryDto SaveComputer(GTSimpleGroupEntryDto element)
        {
            GTComputerEntity changedEntityDto;

            GTComputerEntity compTemp;
            if (element.Id == 0)
            {
                compTemp = new GTComputerEntity();

                Entities.TblComputer.Add(compTemp);
                Entities.SaveChanges();

                var newEntityDto = MapTo<GTComputerEntity, GTComputerEntity>(compTemp);
                Cache.TblComputerDto.Add(newEntityDto);
            }
            else
            {
                compTemp = Entities.TblComputer.Find(element.Id);
            }

            // A non-zero id with no matching row returns the element unchanged, with nothing
            // saved.
            if (compTemp == null)
                return element;

            // The bool Locked flag is stored as GTYesNo.
            compTemp.BlnLocked = element.Locked ? GTYesNo.Yes : GTYesNo.No;
            compTemp.TxtComputerName = element.Name;

            compTemp.TxtComment = element.Comment;
            compTemp.IntComputerGroupId = element.GroupId;
            
            Entities.SaveChanges();

            changedEntityDto = MapTo<GTComputerEntity, GTComputerEntity>(compTemp);
            ReplaceEntityInCache(changedEntityDto,
                Cache.TblComputerDto,
                Cache.TblComputerDto.Find(x => x.IntComputerId == changedEntityDto.IntComputerId));

            // Writes the id back so that a caller that sent id 0 gets the new computer's id.
            element.Id = compTemp.IntComputerId;
            return element;
        }

        /// <summary>
        /// Only updates an existing group, with no create path. Any exception is logged and
        /// rethrown to the caller.
        /// </summary>
        public override GTComputerGroupEntity SaveComputerGroup(GTComputerGroupEntity compGroup)
        {
            try
            {
                var item = Entities.TblComputergroup.Find(compGroup.IntComputerGroupId);
                Entities.Entry(item).CurrentValues.SetValues(MapTo<GTComputerGroupEntity, GTComputerGroupEntity>(compGroup));
                Entities.SaveChanges();

                var newEntityDto = MapTo<GTComputerGroupEntity, GTComputerGroupEntity>(item);
                ReplaceEntityInCache(newEntityDto,
                    Cache.TblComputergroupDto,
                    Cache.TblComputergroupDto.Find(x => x.IntComputerGroupId == newEntityDto.IntComputerGroupId));

                return newEntityDto;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }

        public override GTShadowCustomGroupEntity SaveCustomAuthGroup(GTShadowCustomGroupEntity group, long roleId)
        {
            // Id 0 creates the group and takes over the new id. Either path then adds a membership
            // row for roleId unless the cache already holds one for this group and role.
            if (group.IntId == 0)
            {
                group.IntId = CreateCustomAuthGroup(group).IntId;
            }
            else
            {
                // On update, the cache receives the caller's group object itself, and this happens
                // before SaveChanges runs.
                var item = Entities.TblShadowCustomGroup.Find(group.IntId);
                Entities.Entry(item).CurrentValues.SetValues(MapTo<GTShadowCustomGroupEntity, GTShadowCustomGroupEntity>(group));
                ReplaceEntityInCache(group,
                    Cache.TblShadowCustomGroupDto,
                    Cache.TblShadowCustomGroupDto.Find(x => x.IntId == group.IntId));

                Entities.SaveChanges();
            }

            // The membership check matches on AuthProvider as well as on member and role, so a row
            // of another type does not block the insert.
            if (!Cache.TblAccessGroupMembersDto.Exists(x => x.IntMemberId == group.IntId && x.IntGroupId == roleId && x.AccessType == GTAccessType.AuthProvider))
                AddToAccessGroupMember(group.IntId, roleId, GTAccessType.AuthProvider);
            return group;
        }

        /// <summary>
        /// Id 0 adds a mapped entity; the entity that Add returns is mapped back after SaveChanges,
        /// so the returned DTO carries the saved id.
        /// </summary>
        public override GTTblSystemEnvAddDto SaveEnvSetting(GTTblSystemEnvAddDto itemToSave)
        {


            if (itemToSave.IntSystemEnvAddId == 0)
            {
                var newItem = Entities.TblSystemenvadd.Add(MapTo<GTTblSystemEnvAddDto, GTTblSystemEnvAdd>(itemToSave));
                Entities.SaveChanges();

                var newEntityDto = MapTo<GTTblSystemEnvAdd, GTTblSystemEnvAddDto>(newItem);
                Cache.TblSystemenvaddDto.Add(newEntityDto);
                return newEntityDto;
            }

            var itemToEdit = Entities.TblSystemenvadd.Find(itemToSave.IntSystemEnvAddId);
            Entities.Entry(itemToEdit).CurrentValues.SetValues(MapTo<GTTblSystemEnvAddDto, GTTblSystemEnvAdd>(itemToSave));
            // The cache receives itemToSave itself, while the return value is a fresh mapping of
            // the tracked row, so the caller and the cache hold different objects.
            ReplaceEntityInCache(itemToSave,
                    Cache.TblSystemenvaddDto,
                    Cache.TblSystemenvaddDto.Find(x => x.IntSystemEnvAddId == itemToSave.IntSystemEnvAddId));

            Entities.SaveChanges();

            return MapTo<GTTblSystemEnvAdd, GTTblSystemEnvAddDto>(itemToEdit);
        }


        /// <summary>
        /// Id 0 adds a mapped copy, saves it, then caches and returns a mapping of the saved
        /// entity. Otherwise the tracked row takes the argument's values, and a mapping of that row
        /// replaces the cache entry and is returned.
        /// </summary>
        public override GARDENORLicServer SaveGardenorLicServer(GARDENORLicServer tblLicServer)
        {
            if (tblLicServer.Id == 0)
            {
                var tmpLicServer = MapTo<GARDENORLicServer, GARDENORLicServer>(tblLicServer);

                var newItem = Entities.TblGARDENORLicServer.Add(tmpLicServer);
                Entities.SaveChanges();

                var newEntityDto = MapTo<GARDENORLicServer, GARDENORLicServer>(newItem);
                Cache.TblGardenorLicServer.Add(newEntityDto);
                return newEntityDto;
            }
            else
            {
                var itemToEdit = Entities.TblGARDENORLicServer.Find(tblLicServer.Id);
                Entities.Entry(itemToEdit).CurrentValues.SetValues(MapTo<GARDENORLicServer, GARDENORLicServer>(tblLicServer));
                Entities.SaveChanges();

                GARDENORLicServer changedEntityDto = MapTo<GARDENORLicServer, GARDENORLicServer>(itemToEdit);
                ReplaceEntityInCache(changedEntityDto,
                    Cache.TblGardenorLicServer,
                    Cache.TblGardenorLicServer.Find(x => x.Id == changedEntityDto.Id));

                return changedEntityDto;
            }
        }

        /// <summary>
        /// Only a new query gets a membership row, with Ldap access in groupId; on update the
        /// existing memberships are left as they are. The cache receives the query object itself
        /// before the update is saved.
        /// </summary>
        public override GTLdapQueryEntity SaveLdapQuery(GTLdapQueryEntity query, long groupId, bool isLocked)
        {
            if (query.IntId == 0)
            {
                query.IntId = CreateLdapQuery(query).IntId;
                AddLdapToGroup(query.IntId, groupId);
            }
            else
            {
                var item = Entities.TblLdapQuery.Find(query.IntId);
                Entities.Entry(item).CurrentValues.SetValues(MapTo<GTLdapQueryEntity, GTLdapQueryEntity>(query));
                ReplaceEntityInCache(query,
                    Cache.TblLdapQueryDto,
                    Cache.TblLdapQueryDto.Find(x => x.IntId == query.IntId));

                Entities.SaveChanges();
            }

            return query;
        }

        /// <summary>
        /// Finds the association by group, project id and project type, and sets its position. Any
        /// failure, including a missing association, is swallowed and leaves both the store and the
        /// cache unchanged.
        /// </summary>
        public override void SavePosToProjectGrouping(long pId, JalleMexType groupType, long groupId, int pos)
        {
            try
            {
                var item = Entities.TblCustomProjectGroupAssociation.First(x => x.CpgId == groupId && x.PrjId == pId && x.PrjType == groupType);
                item.Pos = pos;

                Entities.SaveChanges();

                var newEntityDto = MapTo<GTCustomProjectGroupAssocEntity, GTCustomProjectGroupAssocEntity>(item);
                ReplaceEntityInCache(newEntityDto,
                    Cache.CustomProjectGroupAssociationDto,
                    Cache.CustomProjectGroupAssociationDto.Find(x => x.CpgId == groupId && x.PrjId == pId && x.PrjType == groupType));
            }
            catch { }
        }

        /// <summary>
        /// Copies the values only when the grouping exists. Any exception in the body makes the
        /// method return null instead of throwing.
        /// </summary>
        public override JalleMexGroupingDto SaveProjectGrouping(JalleMexGroupingDto g)
        {
            try
            {
                var group = Entities.TblCustomProjectGroup.Find(g.IntId);

                if (group != null)
                    Entities.Entry(group).CurrentValues.SetValues(MapTo<JalleMexGroupingDto, GTTblProjectGrouping>(g));

                Entities.SaveChanges();

                var changedEntityDto = MapTo<GTTblProjectGrouping, JalleMexGroupingDto>(group);
                ReplaceEntityInCache(changedEntityDto,
                    Cache.ProjectGroupingDto,
                    Cache.ProjectGroupingDto.Find(x => x.IntId == changedEntityDto.IntId));

                return changedEntityDto;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Id 0 adds a new server, saves it and caches a mapping of it. Other ids update the
        /// existing row, and failures are logged and rethrown.
        /// </summary>
        public override GTSyncServerDto SaveSyncServer(GTSyncServerDto tblSyncServer)
        {
            if (tblSyncServer.IntId == 0)
            {
                var syncTmp = Entities.TblSyncserver.Add(MapTo<GTSyncServerDto, GTSyncServer>(tblSyncServer));
                Entities.SaveChanges();
                var newEntityDto = MapTo<GTSyncServer, GTSyncServerDto>(syncTmp);
                Cache.TblSyncserverDto.Add(newEntityDto);
                return newEntityDto;
            }

            try
            {
                var item = Entities.TblSyncserver.Find(tblSyncServer.IntId);
                Entities.Entry(item).CurrentValues.SetValues(MapTo<GTSyncServerDto, GTSyncServer>(tblSyncServer));
                Entities.SaveChanges();


                var newEntityDto = MapTo<GTSyncServer, GTSyncServerDto>(item);
                // Both branches end with the entry in the cache, because ReplaceEntityInCache also
                // appends when nothing matches; the empty-list branch just skips the lookup.
                if (!Cache.TblSyncserverDto.Any())
                    Cache.TblSyncserverDto.Add(newEntityDto);
                else
                    ReplaceEntityInCache(newEntityDto,
                        Cache.TblSyncserverDto,
                        Cache.TblSyncserverDto.Find(x => x.IntId == newEntityDto.IntId));
                return newEntityDto;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// The create path casts the interface to GTTblSystemEnv. That cast sits outside the try,
        /// so an argument of another concrete type throws InvalidCastException without being
        /// logged.
        /// </summary>
        public override IGTStandardSystemEnvs SaveSystemEnv(IGTStandardSystemEnvs tblSystemEnv)
        {
            if (tblSystemEnv.Id == 0)
            {
                var ressource = Entities.TblSystemenv.Add((GTTblSystemEnv)tblSystemEnv);
                Entities.SaveChanges();

                Cache.TblSystemenvDto.Add(ressource.AsInterface());
                return ressource.AsInterface();
            }

            try
            {
                var item = Entities.TblSystemenv.Find(tblSystemEnv.Id);
                // SetValues copies the properties of the interface object onto the tracked row by
                // matching their names.
                Entities.Entry(item).CurrentValues.SetValues(tblSystemEnv);
                Entities.SaveChanges();

                // The cache and the return value are both the caller's own object, not a mapping
                // of the saved row.
                ReplaceEntityInCache<IGTStandardSystemEnvs>(tblSystemEnv,
                    Cache.TblSystemenvDto,
                    Cache.TblSystemenvDto.Find(x => x.Id == tblSystemEnv.Id));
                return tblSystemEnv;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Updates an existing unit with no try block, so a lookup or save failure propagates to
        /// the caller unlogged.
        /// </summary>
        public override void SaveUnitGroup(GTUnitDto unit)
        {
            var item = Entities.TblUnit.Find(unit.IntId);
            var updated = MapTo<GTUnitDto, GTUnit>(unit);
            Entities.Entry(item).CurrentValues.SetValues(updated);
            Entities.SaveChanges();

            GTUnitDto changedEntityDto = MapTo<GTUnit, GTUnitDto>(item);
            ReplaceEntityInCache(changedEntityDto,
                Cache.TblUnitDto,
                Cache.TblUnitDto.Find(x => x.IntId == changedEntityDto.IntId));
        }

        /// <summary>
        /// Follows the same two-save path as SaveComputer: a blank user is saved first for id 0,
        /// then the fields are filled in, saved again, and the cache entry is replaced by
        /// IntUserId.
        /// </summary>
        public override GTSimpleGroupEntryDto SaveUser(GTSimpleGroupEntryDto element)
        {
            GTUserEntity changedEntityDto;

            GTUserEntity userTemp;
            if (element.Id == 0)
            {
                userTemp = new GTUserEntity();

                Entities.TblUser.Add(userTemp);
                Entities.SaveChanges();

                Cache.TblUserDto.Add(MapTo<GTUserEntity, GTUserEntity>(userTemp));
            }
            else
            {
                userTemp = Entities.TblUser.Find(element.Id);
            }

            if (userTemp == null)
                return element;

            // Locked and IsGardenorAdmin are stored as the ints 1 and 0.
            userTemp.BlnLocked = element.Locked ? 1 : 0;
            userTemp.TxtUserName = element.Name;
            userTemp.TxtElrotraAlias = element.Alias;
            userTemp.TxtElrotraAliasLong = element.AliasLong;
            userTemp.TxtElrotraAliasShort = element.AliasShort;
            userTemp.TxtEmail = element.Email;
            userTemp.TxtComment = element.Comment;
            userTemp.GardenorAdmin = element.IsGardenorAdmin ? 1 : 0;
            // GroupId -1 means "no group". For example, -1 stores null and 4 stores 4.
            userTemp.IntUserGroupId = element.GroupId == -1 ? (long?)null : element.GroupId;
            
            Entities.SaveChanges();

            changedEntityDto = MapTo<GTUserEntity, GTUserEntity>(userTemp);
            ReplaceEntityInCache(changedEntityDto,
                Cache.TblUserDto,
                Cache.TblUserDto.Find(x => x.IntUserId == changedEntityDto.IntUserId));

            element.Id = userTemp.IntUserId;
            return element;
        }

        /// <summary>
        /// Updates an existing user group only. Failures are logged and rethrown.
        /// </summary>
        public override GTUserGroupEntity SaveUserGroup(GTUserGroupEntity userGroup)
        {
            try
            {
                var item = Entities.TblUsergroup.Find(userGroup.IntUserGroupId);
                Entities.Entry(item).CurrentValues.SetValues(MapTo<GTUserGroupEntity, GTUserGroupEntity>(userGroup));
                Entities.SaveChanges();

                var newEntryDto = MapTo<GTUserGroupEntity, GTUserGroupEntity>(item);
                ReplaceEntityInCache(newEntryDto,
                    Cache.TblUsergroupDto,
                    Cache.TblUsergroupDto.Find(x => x.IntUserGroupId == newEntryDto.IntUserGroupId));

                return newEntryDto;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Copies only the lock flag, comment and name. An unknown id returns quietly, and
        /// exceptions are logged at debug level and swallowed.
        /// </summary>
        public override void UpdateAccessGroup(GTTblAccessGroupDto currentGroup)
        {
            try
            {
                var item = Entities.TblAccessGroup.Find(currentGroup.IntId);
                if (item == null)
                    return;

                item.BlnLocked = currentGroup.BlnLocked ? 1 : 0;
                item.TxtComment = currentGroup.TxtComment;
                item.TxtGroupName = currentGroup.TxtGroupName;
                Entities.SaveChanges();

                GTTblAccessGroupDto changedEntityDto = MapTo<GTTblAccessGroup, GTTblAccessGroupDto>(item);
                ReplaceEntityInCache(changedEntityDto,
                    Cache.TblAccessGroupDto,
                    Cache.TblAccessGroupDto.Find(x => x.IntId == changedEntityDto.IntId));
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }

        /// <summary>
        /// Maps AliasShort to AlternateUserName1 and AliasLong to FullName. All failures are
        /// swallowed without logging.
        /// </summary>
        public override void UpdateShadowCustomUser(GTSimpleGroupEntryDto ctx)
        {
            try
            {
                var item = Entities.TblShadowCustomUser.Find(ctx.Id);
                if (item == null) return;
                item.Locked = ctx.Locked ? GTYesNo.Yes : GTYesNo.No;
                item.AlternateUserName1 = ctx.AliasShort;
                item.Alias = ctx.Alias;
                item.FullName = ctx.AliasLong;
                item.Comment = ctx.Comment;
                item.Name = ctx.Name;
                Entities.SaveChanges();

                var changedEntityDto = MapTo<GTShadowCustomUserEntity, GTShadowCustomUserEntity>(item);
                ReplaceEntityInCache(changedEntityDto,
                    Cache.TblShadowCustomUserDto,
                    Cache.TblShadowCustomUserDto.Find(x => x.IntId == changedEntityDto.IntId));
            }
            catch { }
        }

        /// <summary>
        /// Unlike UpdateShadowCustomUser, this does not copy Name. Failures are swallowed.
        /// </summary>
        public override void UpdateShadowUser(GTSimpleGroupEntryDto ctx)
        {
            try
            {
                var item = Entities.TblShadowUser.Find(ctx.Id);
                if (item == null) return;
                item.BlnLocked = ctx.Locked ? GTYesNo.Yes : GTYesNo.No;
                item.TxtElrotraAliasShort = ctx.AliasShort;
                item.TxtElrotraAlias = ctx.Alias;
                item.TxtElrotraAliasLong = ctx.AliasLong;
                item.TxtComment = ctx.Comment;
                Entities.SaveChanges();

                GTShadowUserEntity changedEntityDto = MapTo<GTShadowUserEntity, GTShadowUserEntity>(item);
                ReplaceEntityInCache(changedEntityDto,
                    Cache.TblShadowUserDto,
                    Cache.TblShadowUserDto.Find(x => x.IntId == changedEntityDto.IntId));
            }
            catch { }
        }

        /// <summary>
        /// Always inserts a row. Callers that must avoid duplicates, such as AddNamedUserToAdmin
        /// and SaveCustomAuthGroup, check the cache before calling.
        /// </summary>
        private void AddToAccessGroupMember(long id, long groupId, GTAccessType type)
        {
            var rtsAdmin = new GTAccessGroupMemberEntity { IntGroupId = groupId, IntMemberId = id, AccessType = type };
            Entities.TblAccessGroupMembers.Add(rtsAdmin);
            Entities.SaveChanges();
            Cache.TblAccessGroupMembersDto.Add(MapTo<GTAccessGroupMemberEntity, GTAccessGroupMemberEntity>(rtsAdmin));
        }

        /// <summary>
        /// Looks elem up with IndexOf, which uses T's Equals. A match is overwritten in place;
        /// otherwise value is appended. When the Find above returned null, IndexOf gives -1 unless
        /// the list holds a null, so the new value is appended. For example, a cache [a, b] with
        /// elem b gives index 1, and b is replaced.
        /// </summary>
        private static void ReplaceEntityInCache<T>(T value, IList<T> cache, T elem)
        {
            var idx = cache.IndexOf(elem);
            if (idx != -1)
                cache[idx] = value;
            else
                cache.Add(value);
        }

        #endregion

    }


}
