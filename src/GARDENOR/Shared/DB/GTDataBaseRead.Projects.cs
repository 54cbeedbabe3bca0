/*
 * Decides, for the given user, under which access group names a project of one of three types is
 * listed. Three typed wrappers turn each type's own lock flag, group flag and id into common
 * arguments. For Creo these are bools; for FreeStyle and Inventor they are GTYesNo values.
 * CheckAddProjectToDict then joins the cached role-project, access group and group member tables
 * to find the groups, and fills the dictionary through AddPrjToDict.
 */
using System.Collections.Generic;
using System.Linq;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DB
{
    public abstract partial class GTDataBaseRead
    {
        private void CheckAddCreoProjectToDict(IDictionary<string, List<IJalleMexConfiguration>> filteredPrjs, GTCreoProjectDto prj, string userName) =>
            CheckAddProjectToDict(filteredPrjs, prj, prj.BlnLocked, prj.BlnUseGroups, prj.IntProjectId, JalleMexType.Creo, userName);

        /// <summary>
        /// Only GTYesNo.Yes counts as true; any other value of Locked or UseProjectGroup counts as
        /// false.
        /// </summary>
        private void CheckAddFreeStyleProjectToDict(IDictionary<string, List<IJalleMexConfiguration>> filteredPrjs, GTFreeStyleProjectDto prj, string userName) =>
            CheckAddProjectToDict(filteredPrjs, prj, prj.Locked == GTYesNo.Yes, prj.UseProjectGroup == GTYesNo.Yes, prj.IntId, JalleMexType.FreeStyle, userName);

        private void CheckAddInventorProjectToDict(IDictionary<string, List<IJalleMexConfiguration>> filteredPrjs, IGTInvProject prj, string userName) =>
            CheckAddProjectToDict(filteredPrjs, prj, prj.IsLocked == GTYesNo.Yes, prj.UseGroups == GTYesNo.Yes, prj.ProjectId, JalleMexType.Inventor, userName);

        /// <summary>
        /// As for the other project types: a locked project is never listed, a project with groups is
        /// listed under each group that grants the user (or everybody) access, any other under "".
        /// </summary>
        private void CheckAddProjectToDict(IDictionary<string, List<IJalleMexConfiguration>> filteredPrjs, IJalleMexConfiguration prj, bool locked, bool useGroups,
            long projectId, JalleMexType type, string userName)
        {
            // Any exception in the lookups is swallowed, so the project is left out for this call
            // and the caller goes on. Groups added before the exception stay in the dictionary.
            try
            {
                if (locked) return;
                if (!useGroups)
                {
                    // The empty key collects every project that is not bound to groups.
                    AddPrjToDict(filteredPrjs, "", prj);
                    return;
                }

                // The user id is looked up only for grouped projects, so ungrouped ones never need
                // the user to be found.
                var userId = GetUserByName(userName).IntUserId;
                // The join links a role-project row to the access group with the same id, and that
                // group to its members. Both the project id and the type must match, so equal ids
                // of different project types never mix. Distinct matters when a user is a member
                // in person and Everybody is also a member: user 7 listed in group "A" both ways
                // gives two join rows, but "A" comes out once.
                var groupNames = (from pr in Cache.RoleProjectDto
                    join pg in Cache.TblAccessGroupDto on pr.RoleId equals pg.IntId
                    join agm in Cache.TblAccessGroupMembersDto on pg.IntId equals agm.IntGroupId
                    where agm.AccessType == GTAccessType.User && (agm.IntMemberId == userId || agm.IntMemberId == (long)GTSpecialReaches.Everybody) &&
                          pr.ProjectId == projectId && pr.ProjectType == type
                    select pg.TxtGroupName).Distinct();
                // The query runs here. A grouped project that matches no group for this user is
                // not added to any key.
                foreach (var g in groupNames) AddPrjToDict(filteredPrjs, g, prj);
            }
            catch
            {
                // ignored
            }
        }
    }
}
