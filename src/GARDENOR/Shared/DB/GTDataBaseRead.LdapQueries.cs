/*
 * Answers access-control reads from the in-memory Cache tables: which LDAP query strings apply to
 * a unit, an access group or a project, which computers or users belong to a named group, and
 * which project environment settings, project configurations and grouping data exist. Most lookups
 * join access-group members to the target table on member id, filtering members by GTAccessType.
 * Many methods catch any exception and return an empty list, or the partial result built so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Core.DApp.AutoCad;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Core.DApp.Inventor;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp;
using Shared.DB.Enums;
using Shared.DB.Model;

namespace GARDENOR.Shared.DB {
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery {
        /// <summary>
        /// Joins usage rows to group members on group id, then members to LDAP queries on member
        /// id, keeping rows where this unit uses the group as a Unit and the member is an Ldap
        /// entry. The result is a deferred query, so it runs when the caller enumerates it.
        /// </summary>
        public override IEnumerable<string> GetLdapForUnit (long unitId) {
            IEnumerable<string> result;
            try {
                result = this.Cache.TblAccessGroupUsageDto.Join (
                        this.Cache.TblAccessGroupMembersDto,
                        agu => agu.GroupId,
                        agm => agm.IntGroupId,
                        (agu, agm) => new { agu, agm }).Join (
                        this.Cache.TblLdapQueryDto,
                        a => a.agm.IntMemberId,
                        lq => (long?)lq.IntId,
                        (a, lq) => new { a, lq })
                    .Where (a => a.a.agu.UserId == unitId && a.a.agu.UsageType == GTAccessGroupType.Unit && a.a.agm.AccessType == GTAccessType.Ldap)
                    .Select (a => a.lq.Query);
            }
            catch {
                result = new List<string> (0);
            }

            return result;
        }

        public override IEnumerable<GTLdapQueryEntity> GetLdapQueries (long groupId) {
            IEnumerable<GTLdapQueryEntity> result;
            try {
                // Member ids are nullable, so the later Contains compares each query's IntId as a
                // long? against this list.
                var members = this.Cache.TblAccessGroupMembersDto
                    .Where (x => x.IntGroupId == groupId && x.AccessType == GTAccessType.Ldap)
                    .Select (x => x.IntMemberId).ToList ();
                // ToList runs the query inside the try, so failures here produce the empty list
                // instead.
                result = this.Cache.TblLdapQueryDto.Where (x => members.Contains (x.IntId)).ToList ();
            }
            catch {
                result = new List<GTLdapQueryEntity> (0);
            }

            return result;
        }

        public override IEnumerable<string> GetLdapQueriesForProject (long intProjectId, JalleMexType prjType) {
            // A null Entities yields an empty list before any cache join is attempted.
            if (this.Entities == null)
                return new List<string> (0);
            // The project's role id is matched to an access group id, that group's members are
            // joined in, and Ldap members are then joined to their query rows. Both the project id
            // and the project type must match. Here, unlike most methods, no exception handling is
            // applied.
            return this.Cache.RoleProjectDto.Join (
                    this.Cache.TblAccessGroupDto,
                    pr => pr.RoleId,
                    g => g.IntId,
                    (pr, g) => new { pr, g }).Join (
                    this.Cache.TblAccessGroupMembersDto,
                    a => (long?)a.g.IntId,
                    agm => agm.IntGroupId,
                    (a, agm) => new { a, agm }).Join (
                    this.Cache.TblLdapQueryDto,
                    a => a.agm.IntMemberId,
                    lq => (long?)lq.IntId,
                    (a, lq) => new { a, lq })
                .Where (a => a.a.agm.AccessType == GTAccessType.Ldap && a.a.a.pr.ProjectId == intProjectId &&
                    a.a.a.pr.ProjectType == prjType)
                .Select (a => a.lq.Query);
        }

        public override IEnumerable<GTSimpleGroupEntryDto> GetNamedComputerGroupsEntriesAsList (long id) {
            IEnumerable<GTSimpleGroupEntryDto> result;
            try {
                var members = this.Cache.TblAccessGroupMembersDto
                    .Where (x => x.AccessType == GTAccessType.Computer && x.IntGroupId == id)
                    .Select (x => x.IntMemberId).ToList ();
                // First throws when no group has this id, and the catch then returns an empty list
                // even if members were found.
                var groupName = this.Cache.TblAccessGroupDto.First (x => x.IntId == id).TxtGroupName;
                result = this.Cache.TblComputerDto.Where (x => members.Contains (x.IntComputerId)).Select (g => g.ToSimpleGroupEntry (groupName, id)).ToList ();
            }
            catch {
                result = new List<GTSimpleGroupEntryDto> (0);
            }

            return result;
        }

        public override IEnumerable<GTSimpleGroupEntryDto> GetNamedUserGroupsEntriesAsList (long id) {
            List<long?> members;
            try {
                members = this.Cache.TblAccessGroupMembersDto
                    .Where (x => x.AccessType == GTAccessType.User && x.IntGroupId == id)
                    .Select (x => x.IntMemberId).ToList ();
            }
            catch {
                members = new List<long?> (0);
            }

            var result = new List<GTSimpleGroupEntryDto> ();
            // A member id of -1 stands for everybody; it adds a single generated entry with an
            // empty group name and id -1. Example: members {-1, 5} give the everybody entry
            // followed by user 5's entry, if that user exists.
            if (members.Contains (-1L))
                result.Add (GenerateEverybody ().ToSimpleGroupEntry ("", -1L));
            // Failures from here on are ignored, so the result keeps the everybody entry but has
            // no user entries if, for example, the group row is missing.
            try {
                members = this.Cache.TblAccessGroupMembersDto
                    .Where (x => x.AccessType == GTAccessType.User && x.IntGroupId == id)
                    .Select (x => x.IntMemberId).ToList ();
                var groupName = this.Cache.TblAccessGroupDto.First (x => x.IntId == id).TxtGroupName;
                result.AddRange (this.Cache.TblUserDto.Where (x => members.Contains (x.IntUserId)).Select (g => g.ToSimpleGroupEntry (groupName, id)).ToList ());
            }
            catch { }

            return result;
        }

        public override IEnumerable<GTTblProjectEnvAddDto> GetPrjEnvSettings (long prjId, Type t) {
            // The table is chosen by exact type equality, so a subclass of a listed project type
            // matches no branch and falls through to the empty list.
            if (t == typeof (GTCreoProject))
                return this.Cache.TblProjectenvaddDto.Where (x => x.IntProjectId == prjId);
            if (t == typeof (GTModelingProject))
                return this.Cache.TblCedProjectEnvAddDto.Where (x => x.IntProjectId == prjId);
            else if (t == typeof (GTSolidWorksProject))
                return this.Cache.TblSolidWorksProjectEnvAddDto.Where (x => x.IntProjectId == prjId);
            else if (t == typeof (GTInventorProject))
                return this.Cache.TblInventorProjectEnvAddDto.Where (x => x.IntProjectId == prjId);
            else if (t == typeof (GTAutoCadProject))
                return this.Cache.TblAutoCadProjectEnvAddDto.Where (x => x.IntProjectId == prjId);
            return new List<GTTblProjectEnvAddDto> (0);
        }

        /// <summary>
        /// Runs each project table through its own check helper. Each helper decides, for the given
        /// user name, whether to add the project to dict.
        /// </summary>
        public override Dictionary<string, List<IJalleMexConfiguration>> GetProjectForUser (string userName) {
            var dict = new Dictionary<string, List<IJalleMexConfiguration>> ();
            try {
                // The tables are processed in a fixed order; if one throws, dict is still returned
                // with the entries added by the earlier tables.
                var creoProjects = this.Cache.TblProjectDto.ToList ();
                foreach (var project in creoProjects)
                    this.CheckAddCreoProjectToDict (dict, project, userName);

                var freestyleProjects = this.Cache.TblFreeStyleProjectDto.ToList ();
                foreach (var project in freestyleProjects)
                    this.CheckAddFreeStyleProjectToDict (dict, project, userName);

                var modelingProjects = this.Cache.TblCedProjectDto.ToList ();
                foreach (var project in modelingProjects)
                    this.CheckAddModelingProjectToDict (dict, project, userName);

                var solidWorksProjects = this.Cache.TblSolidWorksProjectDto.ToList ();
                foreach (var project in solidWorksProjects)
                    this.CheckAddSolidWorksProjectToDict (dict, project, userName);

                var inventorProjects = this.Cache.TblInventorProjectDto.ToList ();
                foreach (var project in inventorProjects)
                    this.CheckAddInventorProjectToDict (dict, project, userName);

                var autoCadProjects = this.Cache.TblAutoCadProjectDto.ToList ();
                foreach (var project in autoCadProjects)
                    this.CheckAddAutoCadProjectToDict (dict, project, userName);
                return dict;
            }
            catch {
                return dict;
            }
        }

        public override IEnumerable<JalleMexGroupingDto> GetProjectGrouping () {
            try {
                // Assigning null resets the cached grouping, and the next line returns whatever
                // the cache property's getter yields after that reset.
                this.Cache.ProjectGroupingDto = null;
                return this.Cache.ProjectGroupingDto;
            }
            catch {
                return new List<JalleMexGroupingDto> (0);
            }
        }

        public override List<GTCustomProjectGroupAssocEntity> GetProjectGroupingAssoc () {
            try {
                // ToList copies the rows into a new list, so any exception is caught here rather
                // than during the caller's enumeration.
                return this.Cache.CustomProjectGroupAssociationDto.ToList ();
            }
            catch {
                return new List<GTCustomProjectGroupAssocEntity> (0);
            }
        }
    }
}
