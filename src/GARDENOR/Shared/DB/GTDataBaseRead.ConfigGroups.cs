/*
 * Reads configuration data from the in-memory collections on Cache: the computers tied to a
 * project or unit, computer groups, the combined list of config groups, the current license server
 * and custom auth groups. Most methods use LINQ joins that go from access-group membership rows,
 * filtered by access type, to computer or group rows. Several methods catch exceptions and return
 * an empty collection or null instead of throwing. GetCurrentLicServers combines
 * GetUserGroupForCurrentUser, GetComputerGroupForCurrentMachine and GetGardenorLicServer into a
 * chain of fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.ViewModel;
using Environment = System.Environment;

namespace GARDENOR.Shared.DB;

  /// <summary>
  ///   Datenbank Zugriffsklasse von Gridt.
  /// </summary>
  public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
  {
    #region Public methods

    /// <inheritdoc />
    public override IEnumerable<string> GetComputerForProject(long intProjectId, JalleMexType prjType)
    {
        // When Entities is null, an empty list is returned, even though the query below reads only
        // Cache.
        if (Entities is null)
        {
            return new List<string>();
        }

        // The path is role-project row, then access group by RoleId, then members of type
        // Computer, then unlocked computers. Joins yield one row per matching path, so a name can
        // repeat when a computer sits in several matching groups. The query is deferred and runs
        // when the caller enumerates it.
        return
            from pr in Cache.RoleProjectDto
            join g in Cache.TblAccessGroupDto on pr.RoleId equals g.IntId
            join agm in Cache.TblAccessGroupMembersDto on g.IntId equals agm.IntGroupId
            join c in Cache.TblComputerDto on agm.IntMemberId equals c.IntComputerId
            where agm.AccessType == GTAccessType.Computer
                  && pr.ProjectId == intProjectId
                  && c.BlnLocked != GTYesNo.Yes
                  && pr.ProjectType == prjType
            select c.TxtComputerName;
    }

    /// <inheritdoc />
    public override IEnumerable<GTComputerEntity> GetComputerForUnit(long unitId)
    {
        try
        {
            // Usage rows of type Unit match UserId against the unit id, and their group members of
            // type Computer give the computers. Because the query is deferred, it is built inside
            // the try but executes later, when the caller enumerates it.
            return from agu in Cache.TblAccessGroupUsageDto 
                   join agm in Cache.TblAccessGroupMembersDto 
                   on agu.GroupId equals agm.IntGroupId
                   join c in Cache.TblComputerDto on 
                      agm.IntMemberId equals c.IntComputerId
                   where agu.UserId == unitId
                         && agu.UsageType == GTAccessGroupType.Unit
                         && agm.AccessType == GTAccessType.Computer
                   select c;
        }
        catch
        {
            return new List<GTComputerEntity>(0);
        }
    }

    /// <inheritdoc />
    public override GTComputerGroupEntity GetComputerGroup(long id)
       => Cache.TblComputergroupDto.Find(x => x.IntComputerGroupId == id) ?? new GTComputerGroupEntity();

    /// <inheritdoc />
    public override GTComputerGroupEntity GetComputerGroupForCurrentMachine()
    {
      try
      {
        // First throws when no cached computer name matches Environment.MachineName
        // case-insensitively. A null name is compared as an empty string. The catch turns that
        // case into a null result.
        GTComputerEntity cmp = Cache.TblComputerDto.First(x => string.Equals(x?.TxtComputerName ?? string.Empty,
                                                                             Environment.MachineName,
                                                                             StringComparison.OrdinalIgnoreCase));

        return Cache.TblComputergroupDto.Find(x => x.IntComputerGroupId == cmp.IntComputerGroupId);
      }
      catch
      {
        return null;
      }
    }

    /// <inheritdoc />
    public override IEnumerable<GTSimpleGroupDto> GetComputerGroupsAsList()
       => GetComputerGroups().Select(g => g.ToSimpleGroup()).ToList();

    /// <inheritdoc />
    public override IEnumerable<GTSimpleGroupEntryDto> GetComputerGroupsEntriesAsList(long id)
    {
      // An unknown id gives an empty group name. The name and the id are then stamped onto every
      // entry.
      string groupName = Cache.TblComputergroupDto.Find(x => x.IntComputerGroupId == id)?.TxtComputerGroupName ?? "";

      return GetComputerGroupsEntries(id).Select(g => g.ToSimpleGroupEntry(groupName, id)).ToList();
    }

    /// <inheritdoc />
    public override IEnumerable<GTConfigGroup> GetConfigGroups()
    {
      try
      {
        // Units come first, then computer groups, then user groups. Each block is sorted by name
        // on its own, so the whole list is grouped by kind, not sorted overall. A missing
        // environment id becomes -1. Only units carry a unit type and a config path; groups get ""
        // and null.
        var res = Cache
                  .TblUnitDto
                  .Select(unit => new GTConfigGroup(unit.IntId,
                                                    unit.TxtUnitName,
                                                    unit.UnitTyp,
                                                    unit.IntSysEnvId.GetValueOrDefault(-1),
                                                    GTConfigType.Unit,
                                                    unit.BlnLocked == GTYesNo.Yes,
                                                    unit.TxtConfigPath))
                  .OrderBy(x => x.Name)
                  .ToList();

        res.AddRange(Cache
                     .TblComputergroupDto
                     .Select(computerGroup => new GTConfigGroup(computerGroup.IntComputerGroupId,
                                                                computerGroup.TxtComputerGroupName,
                                                                "",
                                                                computerGroup.IntSystemEnvId.GetValueOrDefault(-1),
                                                                GTConfigType.Computer,
                                                                computerGroup.BlnLocked.GetValueOrDefault() == GTYesNo.Yes,
                                                                null))
                     .OrderBy(x => x.Name)
                     .ToList());

        res.AddRange(Cache
                     .TblUsergroupDto
                     .Select(computerGroup => new GTConfigGroup(computerGroup.IntUserGroupId,
                                                                computerGroup.TxtUserGroupName,
                                                                "",
                                                                computerGroup.IntSystemEnvId.GetValueOrDefault(-1),
                                                                GTConfigType.User,
                                                                computerGroup.BlnLocked.GetValueOrDefault() == GTYesNo.Yes,
                                                                null))
                     .OrderBy(x => x.Name)
                     .ToList());

        return res;
      }
      catch (Exception ex)
      {
        // Any failure drops the rows gathered so far and yields an empty array.
        Logger.Debug(ex);

        return Array.Empty<GTConfigGroup>();
      }
    }

    /// <inheritdoc />
    public override GARDENORLicServer GetCurrentLicServers()
    {
      GARDENORLicServer licServer;
      // The user group's environment is tried first. Its license server is accepted only when it
      // is non-null, has main servers and is marked active.
      GTUserGroupEntity uGroup = GetUserGroupForCurrentUser();

      if (uGroup?.IntSystemEnvId is not null)
      {
        licServer = GetGardenorLicServer(uGroup.IntSystemEnvId.Value);

        if (licServer != null && !licServer.MainServers.IsEmpty() && licServer.Active == GTYesNo.Yes)
        {
          return licServer;
        }
      }

      // If the user group gives no usable server, the computer group of this machine is tried. A
      // null group or a missing environment id goes straight to the fallback.
      GTComputerGroupEntity cGroup = GetComputerGroupForCurrentMachine();
      if (cGroup?.IntSystemEnvId is null)
      {
        // Falls back to environment id 1, then to an empty GARDENORLicServer, so this method never
        // returns null.
        return GetGardenorLicServer(1) ?? new GARDENORLicServer();
      }

      licServer = GetGardenorLicServer(cGroup.IntSystemEnvId.Value);

      if (licServer != null && !licServer.MainServers.IsEmpty() && licServer.Active == GTYesNo.Yes)
      {
        return licServer;
      }

      // An unusable machine-group server also falls back to environment 1, and then to an empty
      // GARDENORLicServer.
      return GetGardenorLicServer(1) ?? new GARDENORLicServer();
    }

    /// <inheritdoc />
    public override GTShadowCustomGroupEntity GetCustomAuthGroupById(long groupId)
        => Cache.TblShadowCustomGroupDto.Find(x => x.IntId == groupId);

    /// <inheritdoc />
    public override IEnumerable<GTShadowCustomGroupEntity> GetCustomAuthGroups(long roleId)
    {
      try
      {
        // roleId is matched as an access group id. Members of type AuthProvider hold the ids of
        // custom groups. For example, members with ids 4 and 9 select the custom groups whose
        // IntId is 4 or 9.
        var roleGroupIds = Cache.TblAccessGroupMembersDto
                                .Where(x => x.IntGroupId == roleId
                                       && x.AccessType == GTAccessType.AuthProvider)
                                .Select(x => x.IntMemberId)
                                .ToList();

        return Cache
               .TblShadowCustomGroupDto
               .Where(x => roleGroupIds.Contains(x.IntId))
               .ToList();
      }
      catch
      {
        return new List<GTShadowCustomGroupEntity>(0);
      }
    }

    #endregion
  }
