/*
 * Answers read-only questions about computers, users, groups, access groups, units and projects,
 * mostly by filtering and joining in-memory lists held on Cache, with a few results mapped to DTOs
 * through GTAbstractDataBase.MapTo. Most failures are caught and turned into a default value such
 * as false, true, 0, null, an empty DTO or an empty list. Several methods return deferred LINQ
 * queries over Cache, which run only when the caller enumerates them, after the method has
 * returned. Only GetAllAuthorizationGroupViewModel reads Entities rather than Cache for its data.
 */
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using GTAccessType = Shared.DB.Enums.GTAccessType;
using GTUnitDto = Shared.DB.DTO.GTUnitDto;

namespace GARDENOR.Shared.DB
{
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
    {
        #region Get

        protected IEnumerable<global::Shared.DB.Model.GTComputerGroupEntity> GetComputerGroups()
        {
            // Returns the cached list itself, not a copy.
            return this.Cache.TblComputergroupDto;
        }

        protected IEnumerable<global::Shared.DB.Model.GTComputerEntity> GetComputerGroupsEntries(long id)
        {
            // Computers with a null group id never match. The query is deferred, so it runs when
            // the caller enumerates it.
            return this.Cache.TblComputerDto.Where(x => x.IntComputerGroupId == id);
        }

        protected IEnumerable<global::Shared.DB.Model.GTUserEntity> GetRightGroupsEntries(long id)
        {
            // Keeps users whose id appears in any association row for right group id. The inner
            // association query is evaluated again for each user tested.
            return this.Cache.TblUserDto.Where(x => this.Cache.TblUserRightGroupAssociationDto.Where(y => y.IntRightGroupId == id)
                                                           .Select(z => z.IntUserId).Contains(x.IntUserId));
        }

        protected IEnumerable<global::Shared.DB.Model.GTUserEntity> GetUserGroupsEntries(long id)
        {
            return this.Cache.TblUserDto.Where(x => x.IntUserGroupId == id);
        }

        #endregion Get

        #region Others

        protected global::Shared.DB.Model.GTTblProject SearchProjectByProjectName(string text)
        {
            try
            {
                // First throws when no project name matches exactly, and the match is
                // case-sensitive. The exception is logged and null is returned.
                return GTAbstractDataBase.MapTo<GTCreoProjectDto, global::Shared.DB.Model.GTTblProject>(this.Cache.TblProjectDto.First(x => x.TxtApplProiName == text));
            }
            catch (Exception e)
            {
                GTAbstractDataBase.Logger.Error(e);
                return null;
            }
        }

        #endregion Others

        #region check
        public override bool CheckChildUnitIsInTree(long ancestorId, long unitId)
        {
            try
            {
                // The catch turns any failure, such as a missing aggregation list, into false.
                return this.Cache.MultiUnitAggregationDto.Exists(x => x.AncestorId == ancestorId && x.UnitId == unitId);
            }
            catch
            {
                return false;
            }
        }
        public override List<global::Shared.DB.Model.GTMultiUnitEntity> CheckChildUnitIsLeaf(long intId)
        {
            // Returns every aggregation row that has intId as its ancestor. The list is empty when
            // none exists.
            return this.Cache.MultiUnitAggregationDto.Where(x => x.AncestorId == intId).ToList();
        }
        public override bool CheckEveryoneForProject(long intProjectId, GARDENOR.Shared.DApp.Generic.JalleMexType prjType)
        {
            // With no Entities context this answers true without looking at the cache.
            if (this.Entities == null)
            {
                return true;
            }
            try
            {
                // Joins role-project rows to access groups on RoleId, then to group members on
                // group id. A project counts as shared with everyone when a User-type member has
                // IntMemberId -1, the id GetAllNamedUsersNotInGroupAsList also uses for its
                // Everybody entry. The cast to long? lets the join compare against the nullable
                // IntGroupId.
                var sharedProjects = this.Cache.RoleProjectDto.Join(this.Cache.TblAccessGroupDto, pr => pr.RoleId, agu => agu.IntId, (pr, agu) => new { pr, agu })
                                         .Join(this.Cache.TblAccessGroupMembersDto, a => (long?)a.agu.IntId, agm => agm.IntGroupId, (a, agm) => new { a, agm })
                                         .Where(a => a.agm.AccessType == GTAccessType.User &&
                                                     a.a.pr.ProjectId == intProjectId &&
                                                     a.a.pr.ProjectType == prjType &&
                                                     a.agm.IntMemberId == -1)
                                         .Select(a => a.a.agu.IntId);
                return sharedProjects.Any();
            }
            catch
            {
                // Errors produce the same permissive true as a missing Entities context.
                return true;
            }
        }

        public override bool ComputerNameExists(long ownId, string name)
        {
            // Leaves out the computer's own row, so keeping its current name is not a clash. For
            // example, computer 5 named "A" asking about "A" with ownId 5 gets false.
            return this.Cache.TblComputerDto.Exists(x => x.TxtComputerName == name && x.IntComputerId != ownId);
        }

        public override long CountProjectConfigRights()
        {
            try
            {
                // Counts role-right rows with RightId 0 whose role has at least one user
                // association. A role linked to several users still counts once per role-right
                // row.
                return this.Cache.RoleRightDto.Count(x => x.RightId == 0 && this.Cache.TblUserRightGroupAssociationDto.Exists(y => y.IntRightGroupId == x.RoleId));
            }
            catch
            {
                return 0;
            }
        }
        #endregion check

        #region get

        public override GTTblAccessGroupDto GetAccessGroupForGroup(long unitIntId, global::Shared.DB.Enums.GTAccessGroupType unit)
        {
            try
            {
                // The usage row is matched by its UserId field against unitIntId and by usage
                // type. Its GroupId then selects the access group.
                var accessUsage = this.Cache.TblAccessGroupUsageDto.First(x => x.UserId == unitIntId && x.UsageType == unit);
                return this.Cache.TblAccessGroupDto.First(x => x.IntId == accessUsage.GroupId);
            }
            catch
            {
                // When either First finds nothing, the caller gets an empty DTO rather than null.
                return new GTTblAccessGroupDto();
            }
        }

        public override IEnumerable<GTTblAccessGroupDto> GetAllAuthorizationGroupViewModel()
        {
            try
            {
                // Groups are sorted by name before mapping. The ?. and the ?? fall back to an
                // empty list when the table is null or the mapping yields null.
                return GTAbstractDataBase.MapTo<List<global::Shared.DB.Model.GTTblAccessGroup>, List<GTTblAccessGroupDto>>(this.Entities.TblAccessGroup?.OrderBy(x => x.TxtGroupName).ToList()) ??
                       new List<GTTblAccessGroupDto>();
            }
            catch (Exception e)
            {
                // Logged at Debug level, where project search logs at Error.
                GTAbstractDataBase.Logger.Debug(e);
                return new List<GTTblAccessGroupDto>(0);
            }
        }

        public override IEnumerable<long> GetAllChildUnits()
        {
            try
            {
                // Keeps ids of unlocked units that have an ancestor above 0. A unit with several
                // ancestor rows appears once per row, so ids can repeat.
                return this.Cache.MultiUnitAggregationDto.Join(this.Cache.TblUnitDto, agg => agg.UnitId, u => u.IntId, (agg, u) => new { agg, u })
                                                         .Where(a => a.u.BlnLocked != GTYesNo.Yes)
                                                         .Where(a => a.agg.AncestorId > 0)
                                                         .Select(a => a.agg.UnitId);
            }
            catch
            {
                return new List<long>(0);
            }
        }
        public override IEnumerable<GTSimpleGroupEntryDto> GetAllComputerAsList()
        {
            // Each computer's group name comes from Find, or "" when no group matches. A computer
            // with no group gets group id -1.
            return this.Cache.TblComputerDto.Select(g => new { g, groupName = this.Cache.TblComputergroupDto.Find(x => x.IntComputerGroupId == g.IntComputerGroupId)?.TxtComputerGroupName ?? "" })
                                            .Select(a => new { a, id = a.g.IntComputerGroupId.GetValueOrDefault(-1) })
                                            .Select(a => a.a.g.ToSimpleGroupEntry(a.a.groupName, a.id)).ToList();
        }

        public override IEnumerable<GTSimpleGroupEntryDto> GetAllComputerNotInGroupAsList(GTSimpleGroupDto group)
        {
            // A computer with no group passes this filter whenever group.Id has a value.
            return this.Cache.TblComputerDto.Where(x => x.IntComputerGroupId != group.Id)
                                            .Select(g => new { g, groupName = this.Cache.TblComputergroupDto.Find(x => x.IntComputerGroupId == g.IntComputerGroupId)?.TxtComputerGroupName ?? "" })
                                            .Select(a => new { a, id = a.g.IntComputerGroupId.GetValueOrDefault(-1) })
                                            .Select(a => a.a.g.ToSimpleGroupEntry(a.a.groupName, a.id)).ToList();
        }

        public override IEnumerable<GTSimpleGroupEntryDto> GetAllNamedComputerNotInGroupAsList(long groupId)
        {
            List<long?> usedComList;
            try
            {
                // Computers are recorded as Unit-type members of an access group, and their member
                // ids are collected here.
                usedComList = this.Cache.TblAccessGroupMembersDto.Where(x => x.AccessType == GTAccessType.Unit && x.IntGroupId == groupId)
                                  .Select(x => x.IntMemberId)
                                  .ToList();
            }
            catch
            {
                usedComList = new List<long?>(0);
            }

            try
            {
                // Every entry carries groupId and an empty group name.
                return this.Cache.TblComputerDto.Where(x => !usedComList.Contains(x.IntComputerId))
                                .Select(x => x.ToSimpleGroupEntry("", groupId)).ToList();
            }
            catch
            {
                // If filtering fails, all computers are returned unfiltered.
                return this.Cache.TblComputerDto.Select(x => x.ToSimpleGroupEntry("", groupId)).ToList();
            }
        }

        public override IEnumerable<GTSimpleGroupEntryDto> GetAllNamedUsersNotInGroupAsList(long groupId)
        {
            List<long?> usedComList;
            try
            {
                usedComList = this.Cache.TblAccessGroupMembersDto.Where(x => x.AccessType == GTAccessType.User && x.IntGroupId == groupId)
                                  .Select(x => x.IntMemberId)
                                  .ToList();
            }
            catch
            {
                usedComList = new List<long?>(0);
            }

            var result = new List<GTSimpleGroupEntryDto>();
            // Member id -1 stands for everyone. The Everybody entry is offered first, and only
            // when it is not already a member.
            if (!usedComList.Contains(-1))
            {
                result.Add(GenerateEverybody().ToSimpleGroupEntry("", -1));
            }
            try
            {
                result.AddRange(this.Cache.TblUserDto.Where(x => !usedComList.Contains(x.IntUserId)).
                                Select(x =>
                                {
                                    string groupName;
                                    try
                                    {
                                        // First throws for a user whose user group is missing. The
                                        // catch below then gives that user an empty group name.
                                        groupName = this.Cache.TblUsergroupDto.First(y => y.IntUserGroupId == x.IntUserGroupId).TxtUserGroupName;
                                    }
                                    catch
                                    {
                                        groupName = string.Empty;
                                    }
                                    return x.ToSimpleGroupEntry(groupName, groupId);
                                }).ToList());
            }
            catch
            {
                // The fallback adds all users after any Everybody entry already in result.
                result.AddRange(this.Cache.TblUserDto.Select(x => x.ToSimpleGroupEntry("", groupId)).ToList());
            }
            return result;
        }
        #endregion get
    }
}
