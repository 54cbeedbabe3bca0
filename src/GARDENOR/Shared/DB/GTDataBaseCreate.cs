/*
 * Persists new configuration records (groups, roles, units, system environments and
 * project-to-group links), imports users and computers, and keeps the in-memory Cache in step with
 * the Entities context. Most create methods follow the same order: build or map an entity, add it
 * to Entities, call SaveChanges so the store assigns its key, then map the saved entity and add
 * that copy to the matching Cache list. Group and unit creators first call CreateNewSystemEnv,
 * which saves an environment row and then has each discovered IGTCreatesSystemEnvs instance create
 * and save records under the same id. The import methods match existing rows by name, then either
 * insert or update them. They resolve each row's semicolon-separated role list through
 * ImportUserRoles and rebuild the whole user or computer cache at the end.
 */
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Import;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;
using Shared.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Shared.DB
{
    using Database.Model.System;

    /// <summary>
    /// Abstract class which provides the data access and creation.
    /// </summary>
    public abstract class GTDataBaseCreate : GTDataBaseRead
    {
        #region Adding

        /// <summary>
        /// Creates a new custom authorization group (grouping) within the 
        /// current database context.
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        protected GTShadowCustomGroupEntity CreateCustomAuthGroup(GTShadowCustomGroupEntity group)
        {
            // The entity added to the context is the result of MapTo, not the caller's argument,
            // and the value returned is the second mapping taken after the save.
            var rawGroup = MapTo<GTShadowCustomGroupEntity, GTShadowCustomGroupEntity>(group);

            Entities.TblShadowCustomGroup.Add(rawGroup);
            // SaveChanges must run before the second mapping, so that the key assigned by the
            // store is already on rawGroup and is carried into the cached copy.
            Entities.SaveChanges();

            GTShadowCustomGroupEntity retVal = MapTo<GTShadowCustomGroupEntity, GTShadowCustomGroupEntity>(rawGroup);
            Cache.TblShadowCustomGroupDto.Add(retVal);
            return retVal;
        }

        /// <summary>
        /// Same map, add, save, remap and cache sequence as CreateCustomAuthGroup, applied to LDAP
        /// query records.
        /// </summary>
        protected GTLdapQueryEntity CreateLdapQuery(GTLdapQueryEntity query)
        {
            var q = MapTo<GTLdapQueryEntity, GTLdapQueryEntity>(query);

            Entities.TblLdapQuery.Add(q);
            Entities.SaveChanges();

            GTLdapQueryEntity retVal = MapTo<GTLdapQueryEntity, GTLdapQueryEntity>(q);
            Cache.TblLdapQueryDto.Add(retVal);
            return retVal;
        }

        /// <summary>
        /// Adds a project to a project grouping.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="projectType"></param>
        /// <param name="group"></param>
        public override void AddProjectToGrouping(long id, JalleMexType projectType, JalleMexGroupingDto group)
        {
            // Pos is set to int.MaxValue, the largest value the field can hold, so under an
            // ascending order the new project sorts after any existing entry of the grouping.
            var q = new GTCustomProjectGroupAssocEntity
            {
                PrjId = id,
                CpgId = group.IntId,
                PrjType = projectType,
                Pos = int.MaxValue,
            };
            Entities.TblCustomProjectGroupAssociation.Add(q);
            Entities.SaveChanges();
            // The cached copy is mapped from q after SaveChanges, so it carries the key generated
            // for the new association.
            Cache.CustomProjectGroupAssociationDto.Add(MapTo<GTCustomProjectGroupAssocEntity, GTCustomProjectGroupAssocEntity>(q));
        }

        /// <summary>
        /// Adds a project of any kind to user groups or to computer groups.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="prjType"></param>
        /// <param name="groupId"></param>
        public override void AddProjectToProjectGroup(long id, JalleMexType prjType, long groupId)
        {
            // The link row is only queued here. It is written by the single SaveChanges below,
            // together with the project flag change made in the switch.
            var q = new GTRoleProjectAssoc
            {
                ProjectId = id,
                RoleId = groupId,
                ProjectType = prjType
            };

            Entities.TblRoleProjectAssoc.Add(q);

            // Besides the link, the project itself is flagged to use groups. Each case looks the
            // project up in the table for its type and, when found, sets both the stored flag and
            // the cached DTO. Creo stores 1 in an integer column while its DTO holds a bool; the
            // other types use GTYesNo. Types not listed reach default and get only the link row.
            switch (prjType)
            {
                case JalleMexType.Creo:
                    var creoProject = Entities.TblProject.Find(id);
                    if (creoProject != null)
                    {
                        creoProject.BlnUseGroups = 1;
                        Cache.TblProjectDto.Find(x => x.IntProjectId == id).BlnUseGroups = true;
                    }
                    break;
                case JalleMexType.Modeling:
                    var cadProject = Entities.TblCedProject.Find(id);
                    if (cadProject != null)
                    {
                        cadProject.UseGroups = GTYesNo.Yes;
                        Cache.TblCedProjectDto.Find(x => x.Id == id).UseGroups = GTYesNo.Yes;
                    }
                    break;
                case JalleMexType.SolidWorks:
                    var swxProject = Entities.TblSolidWorksProject.Find(id);
                    if (swxProject != null)
                    {
                        swxProject.AsInterface().UseGroups = GTYesNo.Yes;
                        Cache.TblSolidWorksProjectDto.Find(x => x.ProjectId == id).UseGroups = GTYesNo.Yes;
                    }
                    break;
                case JalleMexType.Inventor:
                    var invProject = Entities.TblInventorProject.Find(id);
                    if (invProject != null)
                    {
                        invProject.AsInterface().UseGroups = GTYesNo.Yes;
                        Cache.TblInventorProjectDto.Find(x => x.ProjectId == id).UseGroups = GTYesNo.Yes;
                    }
                    break;
                case JalleMexType.AutoCad:
                    var acadProject = Entities.TblAutoCadProject.Find(id);
                    if (acadProject != null)
                    {
                        acadProject.AsInterface().UseGroups = GTYesNo.Yes;
                        Cache.TblAutoCadProjectDto.Find(x => x.ProjectId == id).UseGroups = GTYesNo.Yes;
                    }
                    break;
                case JalleMexType.FreeStyle:
                    var freeStyleProject = Entities.TblFreeStyleProject.Find(id);
                    if (freeStyleProject != null)
                    {
                        freeStyleProject.UseProjectGroup = GTYesNo.Yes;
                        Cache.TblFreeStyleProjectDto.Find(x => x.IntId == id).UseProjectGroup = GTYesNo.Yes;
                    }
                    break;
                default:
                    break;
            }

            // One SaveChanges commits both the association and the project flag. RoleProjectDto is
            // appended to only after it returns.
            Entities.SaveChanges();

            // The entity is mapped to GTRoleProjectDto here, whereas the other caches in this
            // class receive copies of the entity type itself.
            Cache.RoleProjectDto.Add(MapTo<GTRoleProjectAssoc, GTRoleProjectDto>(q));
        }

        public override void AddUnitToRoot(GTConfigGroup g)
        {
            // AncestorId -1 marks a root entry, the same value SaveMultiUnitTree writes for items
            // without a parent.
            Entities.TblMultiUnitAggregation.Add(new GTMultiUnitEntity { IntId = 0, AncestorId = -1, Locked = GTYesNo.No, UnitId = g.Id });
            Entities.SaveChanges();
            // The aggregation cache is cleared to null rather than given the new row, the same
            // handling used in SaveMultiUnitTree.
            Cache.MultiUnitAggregationDto = null;
        }

        /// <summary>
        /// Copies a project group (grouping) from one project to another.
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="newProjectId"></param>
        /// <param name="prjType"></param>
        public override void CopyProjectGroupSettings(long templateId, long newProjectId, JalleMexType prjType)
        {
            // The new project's use-groups flag is switched on per type, as in
            // AddProjectToProjectGroup. Types that reach default skip this step but still have
            // their group links copied below.
            switch (prjType)
            {
                case JalleMexType.Creo:
                    var creoProject = Entities.TblProject.Find(newProjectId);
                    if (creoProject != null)
                    {
                        creoProject.BlnUseGroups = 1;
                        Cache.TblProjectDto.Find(x => x.IntProjectId == newProjectId).BlnUseGroups = true;
                    }
                    break;
                case JalleMexType.FreeStyle:
                    var freeStyleProject = Entities.TblFreeStyleProject.Find(newProjectId);
                    if (freeStyleProject != null)
                    {
                        freeStyleProject.UseProjectGroup = GTYesNo.Yes;
                        Cache.TblFreeStyleProjectDto.Find(x => x.IntId == newProjectId).UseProjectGroup = GTYesNo.Yes;
                    }
                    break;
                case JalleMexType.Modeling:
                    var cadProject = Entities.TblCedProject.Find(newProjectId);
                    if (cadProject != null)
                    {
                        cadProject.UseGroups = GTYesNo.Yes;
                        Cache.TblCedProjectDto.Find(x => x.Id == newProjectId).UseGroups = GTYesNo.Yes;
                    }
                    break;
                case JalleMexType.SolidWorks:
                    var swxProject = Entities.TblSolidWorksProject.Find(newProjectId);
                    if (swxProject != null)
                    {
                        swxProject.AsInterface().UseGroups = GTYesNo.Yes;
                        Cache.TblSolidWorksProjectDto.Find(x => x.ProjectId == newProjectId).UseGroups = GTYesNo.Yes;
                    }
                    break;
                case JalleMexType.Inventor:
                    var invProject = Entities.TblInventorProject.Find(newProjectId);
                    if (invProject != null)
                    {
                        invProject.AsInterface().UseGroups = GTYesNo.Yes;
                        Cache.TblInventorProjectDto.Find(x => x.ProjectId == newProjectId).UseGroups = GTYesNo.Yes;
                    }
                    break;
                case JalleMexType.AutoCad:
                    var acadProject = Entities.TblAutoCadProject.Find(newProjectId);
                    if (acadProject != null)
                    {
                        acadProject.AsInterface().UseGroups = GTYesNo.Yes;
                        Cache.TblAutoCadProjectDto.Find(x => x.ProjectId == newProjectId).UseGroups = GTYesNo.Yes;
                    }
                    break;
                default:
                    break;
            }

            // Template links are read from the cache and filtered by both project id and type, so
            // a project of another type that shares the id adds nothing. For example, a Creo
            // template 5 linked to roles 2 and 7 yields two new rows for newProjectId with roles 2
            // and 7.
            var templateUserGroups = Cache.RoleProjectDto.Where(x => x.ProjectId == templateId && x.ProjectType == prjType);

            // Collecting the new entities means the deferred query over RoleProjectDto is fully
            // enumerated before that list gets new entries, and the entities' keys, set during
            // SaveChanges, can be mapped afterwards.
            var newUserGroups = new List<GTRoleProjectAssoc>();

            foreach (var newProjectUserGroup in templateUserGroups.Select(templateGroup => new GTRoleProjectAssoc
            {
                ProjectId = newProjectId,
                RoleId = templateGroup.RoleId,
                ProjectType = prjType
            }))
            {
                Entities.TblRoleProjectAssoc.Add(newProjectUserGroup);
                newUserGroups.Add(newProjectUserGroup);
            }

            // This save runs even when the template has no links, so the flag change from the
            // switch is still committed.
            Entities.SaveChanges();

            foreach (var assoc in newUserGroups)
            {
                Cache.RoleProjectDto.Add(MapTo<GTRoleProjectAssoc, GTRoleProjectDto>(assoc));
            }
        }

        /// <summary>
        /// Create a new access group.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override GTTblAccessGroupDto CreateAccessGroup(string name = null)
        {
            // A null name becomes "New Role". Unlike the other group creators, no numbered suffix
            // is generated, so repeated calls store the same name.
            var accessGroup = new GTTblAccessGroup()
            {
                TxtGroupName = name ?? "New Role",
                BlnLocked = 0,
                OldId = 0
            };

            Entities.TblAccessGroup.Add(accessGroup);
            Entities.SaveChanges();
            var retVal = MapTo<GTTblAccessGroup, GTTblAccessGroupDto>(accessGroup);

            Cache.TblAccessGroupDto.Add(retVal);
            return retVal;
        }

        /// <summary>
        /// Creates a new computer group.
        /// </summary>
        /// <returns></returns>
        public override GTComputerGroupEntity CreateComputerGroup(string name = null, string comment = null)
        {
            // Each computer group gets its own new system environment, and the environment is
            // saved before the group row that refers to it.
            long systemEnvId = this.CreateNewSystemEnv().Id;

            // When name is null, GenerateNewName counts cached groups with each candidate name and
            // stops at the first candidate with no match.
            var group = new GTComputerGroupEntity
            {
                BlnLocked = GTYesNo.No,
                IntSystemDetailId = 0,
                IntSystemEnvId = systemEnvId,
                TxtComment = comment ?? string.Empty,
                TxtComputerGroupName = name ?? GenerateNewName("New Computer Group", nameToTest => Cache.TblComputergroupDto.Where(x => x.TxtComputerGroupName == nameToTest).ToList().Count)
            };

            Entities.TblComputergroup.Add(group);
            Entities.SaveChanges();
            var retVal = MapTo<GTComputerGroupEntity, GTComputerGroupEntity>(group);

            Cache.TblComputergroupDto.Add(retVal);
            return retVal;
        }

        /// <summary>
        /// Creates a new custom user group assoc within the current database context.
        /// </summary>
        /// <param name="assoc"></param>
        /// <returns></returns>
        public override GTCustomUserGroupAssocEntity CreateCustomUserGroupAssoc(GTCustomUserGroupAssocEntity assoc)
        {
            try
            {
                // If the cache holds an entry that Equals the argument, its IntId is copied over
                // so Save receives the existing key; otherwise IntId becomes 0.
                assoc.IntId = Cache.TblCustomUserGroupAssocDto.Find(x => x.Equals(assoc))?.IntId ?? 0;

                var retVal = GTDataBase.GetInstance().Save(assoc);

                return retVal;
            }
            catch (Exception ex)
            {
                // Any exception is only logged at debug level, and the method falls through to
                // return the argument, whose IntId may already have been set in the first step.
                Logger.Debug(ex);
            }

            return assoc;
        }

        /// <summary>
        /// Creates a new project grouping within the current database context.
        /// </summary>
        public override JalleMexGroupingDto CreateProjectGrouping()
        {
            // The grouping is created with fixed defaults: empty description and image, type 0,
            // unlocked, position 0, and the name "Custom Grouping".
            var rawGroup = new GTTblProjectGrouping()
            {
                Description = "",
                Image = "",
                GroupType = 0,
                Locked = 0,
                Name = "Custom Grouping",
                Pos = 0
            };

            Entities.TblCustomProjectGroup.Add(rawGroup);
            Entities.SaveChanges();

            JalleMexGroupingDto CustomGroup = MapTo<GTTblProjectGrouping, JalleMexGroupingDto>(rawGroup);
            Cache.ProjectGroupingDto.Add(CustomGroup);

            return CustomGroup;
        }

        /// <summary>
        /// Creates a new custom authorization group (grouping) within the current database context.
        /// </summary>
        /// <param name="group"></param>
        public override GTShadowCustomGroupEntity CreateShadowCustomGroup(GTShadowCustomGroupEntity group)
        {
            try
            {
                // Same lookup-then-Save pattern as CreateCustomUserGroupAssoc: a cache entry equal
                // to the group supplies its IntId, otherwise 0 is used.
                group.IntId = Cache.TblShadowCustomGroupDto.Find(x => x.Equals(group))?.IntId ?? 0;

                var retVal = GTDataBase.GetInstance().Save(group);

                return retVal;
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
            }

            return group;
        }

        /// <summary>
        /// Upserts a shadow custom user by the same cache-match and Save steps as
        /// CreateShadowCustomGroup, returning the argument if an exception is logged.
        /// </summary>
        public override GTShadowCustomUserEntity CreateShadowCustomUser(GTShadowCustomUserEntity user)
        {
            try
            {
                user.IntId = Cache.TblShadowCustomUserDto.Find(x => x.Equals(user))?.IntId ?? 0;

                var retVal = GTDataBase.GetInstance().Save(user);

                return retVal;
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
            }
            return user;
        }

        /// <summary>
        /// Follows the map, add, save, remap and cache sequence, but inside a try; on failure the
        /// unsaved argument is returned.
        /// </summary>
        public override GTShadowUserEntity CreateShadowUser(GTShadowUserEntity shadowUser)
        {
            try
            {
                var rawShadowUser = MapTo<GTShadowUserEntity, GTShadowUserEntity>(shadowUser);

                Entities.TblShadowUser.Add(rawShadowUser);
                Entities.SaveChanges();

                var retVal = MapTo<GTShadowUserEntity, GTShadowUserEntity>(rawShadowUser);
                Cache.TblShadowUserDto.Add(retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
            }
            return shadowUser;
        }

        /// <summary>
        /// Creates a new system enviroment entry within the 
        /// current database context.
        /// </summary>
        public override void CreateSystemEnv()
        {
            // Saves and caches a blank environment only, without running the environment creators
            // that CreateNewSystemEnv runs, and without returning it.
            var rawSystemEnv = new GTTblSystemEnv();

            Entities.TblSystemenv.Add(rawSystemEnv);
            Entities.SaveChanges();
            Cache.TblSystemenvDto.Add(rawSystemEnv.AsInterface());
        }

        /// <summary>
        /// Creates a new unit.
        /// </summary>
        /// <returns></returns>
        public override GTUnitDto CreateUnit(string name, string comment, string unitType, string configFolder)
        {
            long newSystemEnvId = this.CreateNewSystemEnv().Id;
            // A given name is used as is. Otherwise "New Unit" receives a numbered suffix until no
            // cached unit has that name.
            var vmName = name ?? GenerateNewName("New Unit", nameToTest => Cache.TblUnitDto.Where(x => x.TxtUnitName == nameToTest).ToList().Count);

            var group = new GTUnit
            {
                BlnLocked = GTYesNo.No,
                IntSysEnvId = newSystemEnvId,
                TxtComment = comment ?? string.Empty,
                TxtUnitName = vmName,
                TxtConfigPath = configFolder.IsEmpty() ? vmName : configFolder,
                UnitTyp = unitType
            };

            Entities.TblUnit.Add(group);
            Entities.SaveChanges();
            var retVal = MapTo<GTUnit, GTUnitDto>(group);

            Cache.TblUnitDto.Add(retVal);
            return retVal;
        }

        /// <summary>
        /// Creates a new user group.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        public override GTUserGroupEntity CreateUserGroup(string name = null, string comment = null)
        {
            // Like computer groups, each user group gets its own freshly created system
            // environment before the group row is built.
            long systemEnvId = this.CreateNewSystemEnv().Id;

            var newGroup = new GTUserGroupEntity
            {
                BlnLocked = GTYesNo.No,
                IntSystemDetailId = 0,
                IntSystemEnvId = systemEnvId,
                TxtComment = comment ?? string.Empty,
                TxtUserGroupName = name ?? GenerateNewName("New User Group", nameToTest => Cache.TblUsergroupDto.Where(x => x.TxtUserGroupName == nameToTest).ToList().Count)
            };

            Entities.TblUsergroup.Add(newGroup);
            Entities.SaveChanges();
            var retVal = MapTo<GTUserGroupEntity, GTUserGroupEntity>(newGroup);

            Cache.TblUsergroupDto.Add(retVal);
            return retVal;
        }

        #endregion Adding

        #region Import

        /// <summary>
        /// Imports computer rows one at a time and saves after each, so every new computer has its
        /// key before its roles are linked.
        /// </summary>
        public override void ImportCmps(IEnumerable<GTImportCmp> cmpList)
        {
            foreach (GTImportCmp newCmp in cmpList)
            {
                // Rows without a computer name are skipped entirely, roles included.
                if (newCmp.COMPUTERNAME.IsEmpty())
                {
                    continue;
                }
                GTComputerEntity computer = new GTComputerEntity();
                try
                {
                    // First throws when no computer has this name. The empty catch keeps the new
                    // entity with IntComputerId 0, which selects the insert branch below.
                    computer = Entities.TblComputer.First(x => x.TxtComputerName == newCmp.COMPUTERNAME);
                }
                catch
                {
                }

                long? computerGroupId = null;
                // An empty group name leaves computerGroupId null, which clears the group of an
                // existing computer. A name with no matching group creates one through
                // CreateComputerGroup.
                if (!newCmp.COMPUTERGROUP.IsEmpty())
                {
                    try
                    {
                        computerGroupId = Entities.TblComputergroup.First(x => x.TxtComputerGroupName == newCmp.COMPUTERGROUP).IntComputerGroupId;
                    }
                    catch
                    {
                        computerGroupId = CreateComputerGroup(newCmp.COMPUTERGROUP).IntComputerGroupId;
                    }
                }
                computer.IntComputerGroupId = computerGroupId;
                computer.TxtComment = newCmp.DESCRIPTION;
                computer.TxtComputerName = newCmp.COMPUTERNAME;

                // A zero IntComputerId means no existing row was found, so the entity is added.
                // Otherwise the values are copied onto the entity that Find returns for that key.
                if (computer.IntComputerId == 0)
                    computer = Entities.TblComputer.Add(computer);
                else
                    Entities.Entry(Entities.TblComputer.Find(computer.IntComputerId)).CurrentValues.SetValues(computer);

                Entities.SaveChanges();

                // The computer's key is known here for new rows as well, because SaveChanges has
                // already run.
                ImportUserRoles(newCmp.ROLES, computer.IntComputerId, GTAccessType.Computer);
            }
            // The computer cache is rebuilt once after the loop instead of being updated per row.
            Cache.TblComputerDto = GTDataBase.GetCacheCreate().CreateComputerCache();
        }

        public override void ImportUsers(IEnumerable<GTImportUsr> usrList)
        {
            foreach (GTImportUsr newUsr in usrList)
            {
                if (newUsr.USERNAME.IsEmpty())
                {
                    continue;
                }
                GTUserEntity user = new GTUserEntity();
                try
                {
                    // As with computers, a failed First leaves a new entity with IntUserId 0,
                    // which later selects the insert branch.
                    user = Entities.TblUser.First(x => x.TxtUserName == newUsr.USERNAME);
                }
                catch
                {
                }

                long? userGroupId = null;
                if (!newUsr.USERGROUP.IsEmpty())
                {
                    try
                    {
                        // An empty catch leaves userGroupId null when no user group has this name,
                        // which the condition below then resolves.
                        userGroupId = Entities.TblUsergroup.First(x => x.TxtUserGroupName == newUsr.USERGROUP).IntUserGroupId;
                    }
                    catch
                    {
                    }
                }

                user.TxtUserName = newUsr.USERNAME;
                user.TxtElrotraAlias = newUsr.ALIAS;
                user.TxtElrotraAliasLong = newUsr.ALIASLONG;
                user.TxtElrotraAliasShort = newUsr.ALIASSHORT;
                user.TxtComment = newUsr.DESCRIPTION;
                // A found group supplies its id, and a named but missing group is created through
                // CreateUserGroup. An empty USERGROUP leaves the existing user's group unchanged,
                // unlike ImportCmps, which clears it.
                if (userGroupId != null || !newUsr.USERGROUP.IsEmpty())
                {
                    user.IntUserGroupId = userGroupId ?? CreateUserGroup(newUsr.USERGROUP).IntUserGroupId;
                }
                if (user.IntUserId == 0)
                    user = Entities.TblUser.Add(user);
                else
                    Entities.Entry(Entities.TblUser.Find(user.IntUserId)).CurrentValues.SetValues(user);

                // Saving per row gives new users their IntUserId before ImportUserRoles links
                // them.
                Entities.SaveChanges();

                ImportUserRoles(newUsr.ROLES, user.IntUserId, GTAccessType.User);
            }
            Cache.TblUserDto = GTDataBase.GetCacheCreate().CreateUserCache();
        }

        #endregion Import

        /// <summary>
        /// Only the children of each top-level item pass through the recursive helper. The
        /// top-level items' own rows are not written here.
        /// </summary>
        public override void SaveMultiUnitTree(GTUnitTreeViewModel model)
        {
            foreach (var item in model)
            {
                SaveMultiUnitTree(item);
            }

            // Aggregation rows whose UnitId no longer matches any unit in TblUnit are passed to
            // RemoveRange.
            Entities.TblMultiUnitAggregation.RemoveRange(Entities.TblMultiUnitAggregation.Where(x => !Entities.TblUnit.Select(y => y.IntId).Contains(x.UnitId)));
            Cache.MultiUnitAggregationDto = null;
        }

        private Database.Model.Templates.System.IGTStandardSystemEnvs CreateNewSystemEnv()
        {
            var rawSystemEnv = new GTTblSystemEnv();

            Entities.TblSystemenv.Add(rawSystemEnv);
            Entities.SaveChanges();
            Cache.TblSystemenvDto.Add(rawSystemEnv.AsInterface());

            // Every instance returned for IGTCreatesSystemEnvs is asked for a new environment
            // record tied to the row just saved.
            var creators = GTClassUtil.GetInstancesForType<Database.Model.Templates.System.IGTCreatesSystemEnvs>(typeof(Database.Model.Templates.System.IGTCreatesSystemEnvs));

            // Select is deferred, so CreateNewSysEnv runs on each creator only while the foreach
            // below enumerates.
            var envs = creators.Select(t => t.CreateNewSysEnv());

            // Results that do not implement IGTHasStandardSystemEnvs are dropped and never saved.
            var envHolders = envs.Select(env => env as Database.Model.Templates.System.IGTHasStandardSystemEnvs).Where(x => x != null);

            foreach (var envHolder in envHolders)
            {
                // Both SystemEnvId and the identifier Id are set to the new environment's Id, so
                // each linked record shares the key of the environment row.
                envHolder.SystemEnvId = rawSystemEnv.Id;
                (envHolder as Database.Model.Templates.System.IGTHasIdentifier).Id = rawSystemEnv.Id;
                this.Save(envHolder);
            }

            Database.Model.Templates.System.IGTStandardSystemEnvs retVal = rawSystemEnv.AsInterface();
            return retVal;
        }

        /// <summary>
        /// Returns name itself if unused, otherwise the first free "name (n)" with n counting from
        /// 0. For example, with "New Unit" and "New Unit (0)" taken, it tries "New Unit", then "New
        /// Unit (0)", then returns "New Unit (1)".
        /// </summary>
        private static string GenerateNewName(string name, Func<string, int> searchFunction)
        {
            var nameToTest = name;
            int count = 0;

            while (searchFunction.Invoke(nameToTest) > 0)
            {
                nameToTest = name + $" ({count})";
                count++;
            }

            return nameToTest;
        }

        /// <summary>
        /// Each entry of a semicolon-separated list is trimmed and matched to an access group by
        /// name, creating the group if missing. For example, "Admin; Design;;" links the member to
        /// "Admin" and "Design", and the empty pieces are skipped.
        /// </summary>
        private void ImportUserRoles(string roleString, long memberId, GTAccessType accessType)
        {
            if (roleString.IsEmpty())
            {
                return;
            }
            var roles = roleString.Split(';');

            foreach (var r in roles)
            {
                if (string.IsNullOrWhiteSpace(r))
                {
                    continue;
                }
                var group = Entities.TblAccessGroup.FirstOrDefault(x => x.TxtGroupName == r.Trim());
                if (group == null)
                {
                    // A newly created role comes back as a DTO and is mapped to the entity type
                    // only so that its IntId can be read below.
                    group = MapTo<GTTblAccessGroupDto, GTTblAccessGroup>(CreateAccessGroup(r.Trim()));
                }
                // GTAccessType.User links a user. Every other access type is treated as a
                // computer.
                if (accessType == GTAccessType.User)
                {
                    AddNamedUserToGroup(memberId, group.IntId);
                }
                else
                {
                    AddNamedComputerToGroup(memberId, group.IntId);
                }
            }
        }

        private void SaveMultiUnitTree(GTTreeViewUnitItem parent)
        {
            foreach (var item in parent.Children)
            {
                // Items without a parent are stored with AncestorId -1, the same root marker used
                // by AddUnitToRoot.
                var myParent = item.Parent?.Id ?? -1;
                try
                {
                    // First throws when no row has this Id. Because any exception in this block
                    // leads to the catch, a new row is inserted instead.
                    var rawItem = Entities.TblMultiUnitAggregation.First(x => x.IntId == item.Id);
                    rawItem.AncestorId = myParent;
                    Entities.SaveChanges();
                    // item.Id is set to the stored key before recursing, so the children read
                    // their parent's current key through item.Parent.Id.
                    item.Id = rawItem.IntId;
                }
                catch
                {
                    var newItem = new GTMultiUnitEntity { AncestorId = myParent, UnitId = item.UnitId, IntId = 0 };
                    Entities.TblMultiUnitAggregation.Add(newItem);
                    // The aggregation cache is cleared whenever a new row is inserted, matching
                    // AddUnitToRoot.
                    Cache.MultiUnitAggregationDto = null;
                    Entities.SaveChanges();
                    item.Id = newItem.IntId;
                }

                SaveMultiUnitTree(item);
            }
        }
    }
}
