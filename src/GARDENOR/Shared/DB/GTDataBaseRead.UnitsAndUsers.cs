/*
 * Serves read-only lookups over the in-memory Cache: projects not linked to a group,
 * organizational units arranged as a tree, user groups and users. Most methods filter or join the
 * cache lists with LINQ and turn entities into DTOs through extension methods such as
 * ToSimpleProject and ToSimpleGroupEntry. Errors are mostly swallowed, so callers get an empty
 * list, null, or a list with failing items left out rather than an exception. In this file only
 * GetCache takes the Semaphore, waiting at most three seconds; the other methods read Cache
 * without it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Extensions;

namespace GARDENOR.Shared.DB
{
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
    {
        /// <summary>
        /// Gibt alle Projekte im GTSimpleProjectDto Format aus, die nicht in der Gruppe groupId sind
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public override IEnumerable<GTSimpleProjectDto> GetAllProjectsNotInProjectGroup(long groupId)
        {
            // Results from six independent blocks go into this list, one block per project type,
            // so a failure in one table drops only that type.
            List<GTSimpleProjectDto> returnObj = new List<GTSimpleProjectDto>();

            // Each block first collects the ids that RoleProjectDto links to groupId for one
            // JalleMexType, then adds each project of the matching table whose id is not in that
            // list; e.g. if group 5 links Creo ids {1,3} and the Creo table holds 1,2,3, only
            // project 2 is added.
            try
            {
                //Creo
                List<long> idList = Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.Creo).Select(x => x.ProjectId).ToList();
                // List.Contains is a linear search, so each block costs about (projects × linked
                // ids) comparisons.
                returnObj.AddRange(Cache.TblProjectDto.Where(x => !idList.Contains(x.IntProjectId)).Select(prj => prj.ToSimpleProject()).ToList());
            }
            catch
            {
                // ignored
            }

            try
            {
                //FreeStyle
                List<long> idList = Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.FreeStyle).Select(x => x.ProjectId).ToList();
                // FreeStyle projects are matched by IntId, not IntProjectId as in the Creo block.
                returnObj.AddRange(Cache.TblFreeStyleProjectDto.Where(x => !idList.Contains(x.IntId)).Select(prj => prj.ToSimpleProject()).ToList());
            }
            catch
            {
                // ignored
            }

            try
            {
                //GTCed
                List<long> idList = Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.Modeling).Select(x => x.ProjectId).ToList();
                // Modeling links are compared against the Id property of the Ced project table.
                returnObj.AddRange(Cache.TblCedProjectDto.Where(x => !idList.Contains(x.Id)).Select(prj => prj.ToSimpleProject()).ToList());
            }
            catch
            {
                // ignored
            }

            try
            {
                // The SolidWorks, Inventor and AutoCad blocks follow the same pattern and match on
                // ProjectId.
                List<long> idList = Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.SolidWorks).Select(x => x.ProjectId).ToList();
                returnObj.AddRange(Cache.TblSolidWorksProjectDto.Where(x => !idList.Contains(x.ProjectId)).Select(prj => prj.ToSimpleProject()).ToList());
            }
            catch
            {
                // ignored
            }

            try
            {
                List<long> idList = Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.Inventor).Select(x => x.ProjectId).ToList();
                returnObj.AddRange(Cache.TblInventorProjectDto.Where(x => !idList.Contains(x.ProjectId)).Select(prj => prj.ToSimpleProject()).ToList());
            }
            catch
            {
                // ignored
            }

            try
            {
                List<long> idList = Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.AutoCad).Select(x => x.ProjectId).ToList();
                returnObj.AddRange(Cache.TblAutoCadProjectDto.Where(x => !idList.Contains(x.ProjectId)).Select(prj => prj.ToSimpleProject()).ToList());
            }
            catch
            {
                // ignored
            }

            // Entries come grouped by type in block order: Creo, FreeStyle, Modeling, SolidWorks,
            // Inventor, AutoCad.
            return returnObj;
        }

        /// <summary>
        ///  Gibt alle Root Einheiten aus dem Cache als GTTreeViewUnitObj aus.
        /// </summary>
        /// <returns>Liste aller Root Einheiten</returns>
        public override List<GTTreeViewUnitItemDto> GetAllRootUnits()
        {
            List<GTMultiUnitEntity> baseunits;
            try
            {
                // A root is an aggregation row whose AncestorId is -1.
                baseunits = Cache.MultiUnitAggregationDto.Where(x => x.AncestorId == -1).ToList();
                List<GTTreeViewUnitItemDto> returnList = new List<GTTreeViewUnitItemDto>();
                foreach (GTMultiUnitEntity child in baseunits)
                {
                    try
                    {
                        // The aggregation row's IntId, not the unit id, becomes the tree item id;
                        // First throws when no unit has child.UnitId, so that row is logged and
                        // skipped and the list can be shorter than baseunits.
                        returnList.Add(new GTTreeViewUnitItemDto()
                        {
                            IntId = child.IntId,
                            AncestorId = child.AncestorId,
                            Unit = Cache.TblUnitDto.First(x => x.IntId == child.UnitId)
                        });
                    }
                    catch (Exception e)
                    {
                        Logger.Debug(e);
                    }
                }

                return returnList;
            }
            catch
            {
                // Reached only when the root query itself throws.
                return new List<GTTreeViewUnitItemDto>(0);
            }
        }

        /// <summary>
        /// Gibt alle einheiten als List aus
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<GTUnitDto> GetAllUnits()
        {
            return Cache.TblUnitDto;
        }

        public override IEnumerable<string> GetAllUnitTypes()
        {
            try
            {
                // Units with an empty type are dropped, then the rest are sorted and deduplicated.
                // The query runs when the caller enumerates it, so the catch only covers building
                // it.
                return Cache.TblUnitDto.Select(x => x.UnitTyp).Where(x => !x.IsEmpty()).OrderBy(x => x).Distinct();
            }
            catch
            {
                return new List<string>(0);
            }
        }

        /// <summary>
        /// Gibt alle Gruppen im Cache zurück
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<GTUserGroupEntity> GetAllUserGroup()
        {
            return Cache.TblUsergroupDto;
        }

        /// <summary>
        /// Gibt alle Nutzer als GTSimpleGRoupEntryDto zurück
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<GTSimpleGroupEntryDto> GetAllUsersAsList()
        {
            List<GTSimpleGroupEntryDto> returnList = new List<GTSimpleGroupEntryDto>();
            foreach (GTUserEntity x in Cache.TblUserDto)
            {
                // A user whose group is not in the cache gets an empty group name, and a user with
                // no group id gets id -1.
                string groupName =
                    Cache.TblUsergroupDto.Find(group => group.IntUserGroupId == x.IntUserGroupId)?.TxtUserGroupName ?? "";
                long id = x.IntUserGroupId ?? -1;

                try
                {
                    // A user whose conversion throws is logged and left out.
                    returnList.Add(x.ToSimpleGroupEntry(groupName, id));
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Gibt alle Nutzer als GTSimpleGroupEntryObj die nicht in der Gruppe group sind aus
        /// </summary>
        /// <param name="group">Gruppe</param>
        /// <returns></returns>
        public override IEnumerable<GTSimpleGroupEntryDto> GetAllUsersNotInGroupAsList(GTSimpleGroupDto group)
        {
            // The comparison with group.Id also keeps users whose IntUserGroupId is null, because
            // a null compared with a value is not equal. Names and ids resolve as in
            // GetAllUsersAsList, but nothing here catches a throwing conversion.
            return (from g in Cache.TblUserDto.Where(x => x.IntUserGroupId != @group.Id)
                    select new { g, groupName = Cache.TblUsergroupDto.Find(x => x.IntUserGroupId == g.IntUserGroupId)?.TxtUserGroupName ?? "" }
                    into a
                    select new { a, id = a.g.IntUserGroupId ?? -1 }
                    into hdu
                    select hdu.a.g.ToSimpleGroupEntry(hdu.a.groupName, hdu.id)).ToList();
        }

        /// <summary>
        /// Gibt Everybody und alle Nutzer als GTSimpleGroupEntryObj aus
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<GTSimpleGroupEntryDto> GetAllUsersNotInUnitAsList()
        {
            List<GTSimpleGroupEntryDto> returnList = new List<GTSimpleGroupEntryDto>();
            try
            {
                // The GenerateEverybody entry comes first, followed by one entry per user; every
                // entry gets the group name "test" and id -1.
                returnList.Add(GenerateEverybody().ToSimpleGroupEntry("test", -1L));
                returnList.AddRange(Cache.TblUserDto.Select(g => g.ToSimpleGroupEntry("test", -1L)).ToList());
                return returnList.ToList();
            }
            catch
            {
                return new List<GTSimpleGroupEntryDto>(0);
            }
        }

        /// <summary>
        /// Gibt Den Cache als einzele Liste der angegebenen Klasse T zurück
        /// </summary>
        /// <typeparam name="T">Gibt an wlche Klasse im Cache gesucht wird</typeparam>
        /// <returns></returns>
        public override IEnumerable<T> GetCache<T>()
        {
            // Cleared on timeout so that the finally block releases only a semaphore this call
            // actually acquired.
            bool semaphoreOwner = true;

            // Waits at most 3000 ms; false means the wait timed out.
            bool tmp = Semaphore.Wait(3000);

            try
            {
                if (!tmp)
                {
                    semaphoreOwner = false;
                    // Goes to the catch below, which logs the timeout and hands the caller an
                    // empty list.
                    throw new InvalidOperationException();
                }

                // Reads every public property of the cache object through reflection.
                PropertyInfo[] propertyInfos = Cache.GetType().GetProperties();

                List<T> returnList = new List<T>();

                foreach (PropertyInfo x in propertyInfos)
                {
                    // A property matches whenever a List<T> could be assigned to its type, such as
                    // List<T>, IEnumerable<T> or object. If several match, the last one read wins.
                    if (x.PropertyType.IsAssignableFrom(typeof(List<T>)))
                    {
                        try
                        {
                            // If the stored value is not a List<T>, the cast throws; the error is
                            // printed and returnList keeps its earlier value.
                            returnList = (List<T>)x.GetValue(Cache);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                }

                // Without any matching property this is the empty list created above.
                return returnList;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return new List<T>();
            }
            finally
            {
                if (semaphoreOwner) Semaphore.Release();
            }
        }

        /// <summary>
        /// Gibt alle unit Types aus
        /// </summary>
        /// <param name="id">Einheit id</param>
        /// <returns></returns>
        public override IEnumerable<string> GetChildTypes(long id)
        {
            try
            {
                // Unlike GetAllUnitTypes, empty types are kept; the result holds each distinct
                // unit type in the cache, sorted.
                return Cache.TblUnitDto.Select(x => x.UnitTyp).OrderBy(x => x).Distinct();
            }
            catch
            {
                return new List<string>(0);
            }
        }

        /// <summary>
        /// Gibt die Child unit einer bestimmen Einheit an einem bestimmten Level aus
        /// </summary>
        /// <param name="ancestorId">Ancestor der gewünschten Einheit (MultiUnit ancestor)</param>
        /// <param name="level">Level der unit</param>
        /// <returns>Die gewünschte child unit</returns>
        public override GTTreeViewUnitItemDto GetChildUnit(long ancestorId, long level)
        {
            try
            {
                // ancestorId is matched against the aggregation row's own IntId, and that row's
                // UnitId then selects the unit.
                GTMultiUnitEntity dto = Cache.MultiUnitAggregationDto.First(x => x.IntId == ancestorId);
                // The unit must also pass UserIsInGroup; otherwise First throws and the method
                // returns null.
                GTUnitDto childUnit = Cache.TblUnitDto.First(x => x.IntId == dto.UnitId && x.UserIsInGroup());
                // The long level is narrowed to int before it is stored on the unit.
                childUnit.Level = (int)level;
                return new GTTreeViewUnitItemDto() { Unit = childUnit, IntId = dto.IntId, AncestorId = dto.AncestorId };
            }
            catch
            {
                // Null when no aggregation row matches or no unit passes the filter.
                return null;
            }
        }

        /// <summary>
        /// Gibt eine Liste mit allen child Unit aus einer Einheit aus
        /// </summary>
        /// <param name="id">Einheit</param>
        /// <returns></returns>
        public override IEnumerable<GTTreeViewUnitItemDto> GetChildUnits(long id)
        {
            try
            {
                List<GTTreeViewUnitItemDto> returnList = new List<GTTreeViewUnitItemDto>();

                // Only direct children are returned, i.e. rows whose AncestorId equals id; the
                // query is evaluated by the foreach below.
                IEnumerable<GTMultiUnitEntity> chilldren = Cache.MultiUnitAggregationDto.Where(x => x.AncestorId == id);
                foreach (GTMultiUnitEntity child in chilldren)
                {
                    try
                    {
                        // A child without a matching unit is skipped silently, where
                        // GetAllRootUnits logs the same case.
                        returnList.Add(new GTTreeViewUnitItemDto()
                        {
                            IntId = child.IntId,
                            AncestorId = child.AncestorId,
                            Unit = Cache.TblUnitDto.First(x => x.IntId == child.UnitId)
                        });
                    }
                    catch
                    {
                        // ignored
                    }
                }

                return returnList;
            }
            catch
            {
                // Returned when anything outside the per-child try fails.
                return new List<GTTreeViewUnitItemDto>(0);
            }
        }
    }
}
