/*
 * Builds the list of projects assigned to a role group by reading cached role-to-project
 * assignments and looking up each one in the cache for its project type. It also reads
 * custom-group associations from the cache. If an assignment's project can't be resolved, that
 * assignment is deleted from the database's association table while the list is being built, so
 * this read also writes. Apart from that cleanup, both methods read only the in-memory cache.
 */
using GARDENOR.Shared.DApp.Generic;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;

namespace GARDENOR.Shared.DB
{
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
    {
        /// <summary>
        /// Results are grouped by type in a fixed order: Creo, FreeStyle, Modeling, SolidWorks,
        /// Inventor, AutoCad. A group with no assignments yields an empty list. Each project's DTO
        /// is built by passing an empty string and groupId to ToSimpleProject.
        /// </summary>
        public override IEnumerable<GTSimpleProjectDto> GetProjectGroupsEntriesAsList(long groupId)
        {
            var list = new List<GTSimpleProjectDto>();
            // Each loop walks the group's assignments of one project type against that type's
            // cache.
            foreach (var prjId in Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.Creo).Select(x => x.ProjectId))
                try
                {
                    // If the lookup or the conversion throws, the assignment is treated as broken
                    // and handled by the catch below.
                    list.Add(Cache.TblProjectDto.Find(x => x.IntProjectId == prjId).ToSimpleProject("", groupId));
                }
                catch
                {
                    // Errors from the removal are swallowed, so a failed delete still lets the
                    // loop move on to the next assignment.
                    try
                    {
                        // The filter matches project id and type but not RoleId, so the project's
                        // association is removed for every role, not just groupId.
                        Entities.TblRoleProjectAssoc.RemoveRange(Entities.TblRoleProjectAssoc.Where(x => x.ProjectId == prjId && x.ProjectType == JalleMexType.Creo));
                    }
                    catch
                    {
                    }

                    // SaveChanges runs outside the inner try, so its exceptions leave the method
                    // and the list built so far is lost. It runs once for each failing assignment.
                    Entities.SaveChanges();
                }

            // Same pattern as above for the next cache; the type in each filter and removal must
            // match the cache that loop reads.
            foreach (var prjId in Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.FreeStyle).Select(x => x.ProjectId))
                try
                {
                    list.Add(Cache.TblFreeStyleProjectDto.Find(x => x.IntId == prjId).ToSimpleProject("", groupId));
                }
                catch
                {
                    try
                    {
                        Entities.TblRoleProjectAssoc.RemoveRange(Entities.TblRoleProjectAssoc.Where(x => x.ProjectId == prjId && x.ProjectType == JalleMexType.FreeStyle));
                    }
                    catch
                    {
                    }

                    Entities.SaveChanges();
                }


            foreach (var prjId in Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.Modeling).Select(x => x.ProjectId))
                try
                {
                    // Each cache matches on its own key field: IntProjectId, then IntId, Id here,
                    // and ProjectId for the last three types. When changing a loop, keep this
                    // field matched to the cache it reads.
                    list.Add(Cache.TblCedProjectDto.Find(x => x.Id == prjId).ToSimpleProject("", groupId));
                }
                catch
                {
                    try
                    {
                        Entities.TblRoleProjectAssoc.RemoveRange(Entities.TblRoleProjectAssoc.Where(x => x.ProjectId == prjId && x.ProjectType == JalleMexType.Modeling));
                    }
                    catch
                    {
                    }

                    Entities.SaveChanges();
                }

            foreach (var prjId in Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.SolidWorks).Select(x => x.ProjectId))
                try
                {
                    list.Add(Cache.TblSolidWorksProjectDto.Find(x => x.ProjectId == prjId)
                        .ToSimpleProject("", groupId));
                }
                catch
                {
                    try
                    {
                        Entities.TblRoleProjectAssoc.RemoveRange(Entities.TblRoleProjectAssoc.Where(x => x.ProjectId == prjId && x.ProjectType == JalleMexType.SolidWorks));
                    }
                    catch
                    {
                    }

                    Entities.SaveChanges();
                }

            foreach (var prjId in Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.Inventor).Select(x => x.ProjectId))
                try
                {
                    list.Add(Cache.TblInventorProjectDto.Find(x => x.ProjectId == prjId)
                        .ToSimpleProject("", groupId));
                }
                catch
                {
                    try
                    {
                        Entities.TblRoleProjectAssoc.RemoveRange(Entities.TblRoleProjectAssoc.Where(x => x.ProjectId == prjId && x.ProjectType == JalleMexType.Inventor));
                    }
                    catch
                    {
                    }

                    Entities.SaveChanges();
                }

            foreach (var prjId in Cache.RoleProjectDto.Where(x => x.RoleId == groupId && x.ProjectType == JalleMexType.AutoCad).Select(x => x.ProjectId))
                try
                {
                    list.Add(Cache.TblAutoCadProjectDto.Find(x => x.ProjectId == prjId)
                        .ToSimpleProject("", groupId));
                }
                catch
                {
                    try
                    {
                        Entities.TblRoleProjectAssoc.RemoveRange(Entities.TblRoleProjectAssoc.Where(x => x.ProjectId == prjId && x.ProjectType == JalleMexType.AutoCad));
                    }
                    catch
                    {
                    }

                    Entities.SaveChanges();
                }

            // Broken assignments are removed only from Entities, not from Cache.RoleProjectDto.
            return list;
        }

        /// <summary>
        /// Returns the cached associations whose CpgId equals customGroupId. If none match, the
        /// list is empty.
        /// </summary>
        public override List<GTCustomProjectGroupAssocEntity> GetProjectsForCustomGroup(long customGroupId)
        {
            List<GTCustomProjectGroupAssocEntity> projects;
            try
            {
                projects = Cache.CustomProjectGroupAssociationDto
                    .Where(x => x.CpgId == customGroupId).ToList();
            }
            catch
            {
                // Any exception while reading the cache is swallowed and turned into an empty
                // list, so callers can't tell a failure from a group with no projects.
                projects = new List<GTCustomProjectGroupAssocEntity>(0);
            }

            return projects;
        }
    }
}
