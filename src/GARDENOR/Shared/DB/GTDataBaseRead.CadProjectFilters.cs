/*
 * Sorts modeling and SolidWorks projects into a dictionary keyed by access group name for a given
 * user, using cached role-project, group and membership rows, and recreates the single sync server
 * row. Both project checks skip locked projects, file ungrouped ones under an empty key, and
 * swallow any exception so that a failing project is just left out. Server creation wipes existing
 * servers and their environment relations before inserting the new one.
 */
#region

using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using PostSharp.Patterns.Model;
using Shared.DApp;
using Shared.DB;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

#endregion

namespace GARDENOR.Shared.DB;

public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
{
    /// <summary>
    /// Static, so every reader instance shares it; its initial count of 1 lets one holder in at a
    /// time.
    /// </summary>
    protected static readonly SemaphoreSlim Semaphore = new(1);

    /// <summary>
    ///     Comprueba si el proyecto de modelado se agrega al diccionario
    /// </summary>
    private void CheckAddModelingProjectToDict(IDictionary<string, List<IJalleMexConfiguration>> filteredPrjs,
        GTTblCedProjectDTO prj, string userName)
    {
        try
        {
            if (prj.Locked == GTYesNo.Yes) return;
            if (prj.UseGroups == GTYesNo.Yes)
            {
                var userId = GetUserByName(userName).IntUserId;
                // Follows role-project to group to member rows, keeping groups where this user, or
                // the member id -1 used for everyone, is listed as a user; for example, user 7 in
                // groups A and B yields A and B, each once after Distinct, so the project is added
                // once per group.
                var grpLst = (from pr in Cache.RoleProjectDto
                    join pg in Cache.TblAccessGroupDto on pr.RoleId equals pg.IntId
                    join agm in Cache.TblAccessGroupMembersDto on pg.IntId equals agm.IntGroupId
                    where agm.AccessType == GTAccessType.User && (agm.IntMemberId == userId || agm.IntMemberId == -1) &&
                          pr.ProjectId == prj.Id && pr.ProjectType == JalleMexType.Modeling
                    select pg.TxtGroupName).Distinct();

                foreach (var g in grpLst) AddPrjToDict(filteredPrjs, g, prj);
            }
            else
            {
                // Projects without groups go under the empty-string key.
                AddPrjToDict(filteredPrjs, "", prj);
            }
        }
        catch
        {
            // ignored
        }
    }


    /// <summary>
    /// Same filtering as the modeling check, but matched on ProjectId and the SolidWorks project
    /// type.
    /// </summary>
    private void CheckAddSolidWorksProjectToDict(IDictionary<string, List<IJalleMexConfiguration>> filteredPrjs,
        IGTSwxProject prj, string userName)
    {
        try
        {
            if (prj.IsLocked == GTYesNo.Yes) return;
            if (prj.UseGroups == GTYesNo.Yes)
            {
                var userId = GetUserByName(userName).IntUserId;
                var grpLst = (from pr in Cache.RoleProjectDto
                    join pg in Cache.TblAccessGroupDto on pr.RoleId equals pg.IntId
                    join agm in Cache.TblAccessGroupMembersDto on pg.IntId equals agm.IntGroupId
                    where agm.AccessType == GTAccessType.User && (agm.IntMemberId == userId || agm.IntMemberId == -1) &&
                          pr.ProjectId == prj.ProjectId && pr.ProjectType == JalleMexType.SolidWorks
                    select pg.TxtGroupName).Distinct();

                foreach (var g in grpLst) AddPrjToDict(filteredPrjs, g, prj);
            }
            else
            {
                AddPrjToDict(filteredPrjs, "", prj);
            }
        }
        catch
        {
            // ignored
        }
    }


    /// <summary>
    ///     Creates the sync server with the given id
    /// </summary>
    /// <param name="id">Sync server id</param>
    /// <see cref="GTSyncServer" />
    private GTSyncServer CreateServer(long id)
    {
        // Clearing first leaves the new server as the only row.
        DeleteSyncServerAndReset();
        DeleteSyncServerRelationAndReset();
        var nServer = new GTSyncServer { IntId = id };
        Entities.TblSyncserver.Add(nServer);
        Entities.SaveChanges();
        return nServer;
    }

    private void DeleteSyncServerAndReset()
    {
        try
        {
            Entities.TblSyncserver.RemoveRange(Entities.TblSyncserver.ToList());
            // Sets SQLite's autoincrement counter for the table back to zero.
            Entities.Database.ExecuteSqlCommand("UPDATE SQLITE_SEQUENCE SET SEQ=0 WHERE NAME='tblSYNCSERVER'");
        }
        catch
        {
        }
    }

    private void DeleteSyncServerRelationAndReset()
    {
        try
        {
            Entities.TblSyncserverenvrelation.RemoveRange(Entities.TblSyncserverenvrelation.ToList());
            Entities.Database.ExecuteSqlCommand("UPDATE SQLITE_SEQUENCE SET SEQ=0 WHERE NAME='tblSYNCSERVER'");
        }
        catch
        {
        }
    }

    /// <summary>
    /// The id -1 matches membership rows that grant access to all users.
    /// </summary>
    private static GTUserEntity GenerateEverybody()
    {
        var everyone = new GTUserEntity
        {
            IntUserId = -1,
            TxtUserName = "Everyone"
        };
        return everyone;
    }
}
