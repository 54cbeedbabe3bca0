/*
 * Fills bindable lists of simple project entries from GTDataBase for assigning projects to
 * groupings and project groups. Loading through FillList replaces the whole list each time. The
 * static add and remove methods change only the database, so a list must be reloaded to show the
 * change. JalleMexGroupPrjEntryViewModel adds nothing to the base class.
 */
using System.Collections.ObjectModel;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;

namespace GARDENOR.ViewModel
{
    //Project
    public class JalleMexGroupPrjEntryViewModel : JalleMexGroupEntryViewModel
    {
    }

    public class JalleMexGroupEntryViewModel : ObservableCollection<GTSimpleProjectDto>
    {
        /// <summary>
        /// Queries by the grouping's IntId rather than passing the grouping object itself.
        /// </summary>
        public void LoadAllProjectsNotInGrouping(JalleMexGroupingDto group)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetProjectsForCustomGroupAsSimpleGroup(group.IntId));
        }

        public void LoadAllProjectsNotInProjectGroup(long groupId)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetAllProjectsNotInProjectGroup(groupId));
        }


        /// <summary>
        /// Writes only to the database, with the project's type passed along with its id. The
        /// collection is not updated.
        /// </summary>
        public static void OnAddProjectToGrouping(long id, JalleMexType projectType, JalleMexGroupingDto group)
        {
            GARDENOR.Shared.DB.GTDataBase.GetInstance().AddProjectToGrouping(id, projectType, group);
        }

        public static void OnAddProjectToProjectGroup(long id, JalleMexType prjType, long groupId)
        {
            GARDENOR.Shared.DB.GTDataBase.GetInstance().AddProjectToProjectGroup(id, prjType, groupId);
        }


        /// <summary>
        /// Leaves the collection unchanged, so the removed project stays listed until the list is
        /// loaded again.
        /// </summary>
        public static void OnRemoveProjectFromProjectGroup(long id, JalleMexType prjType, long groupId)
        {
            GARDENOR.Shared.DB.GTDataBase.GetInstance().RemoveProjectFromProjectGroup(id, prjType, groupId);
        }

        internal void FetchProjectGroupsEntries(long groupId)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetProjectGroupsEntriesAsList(groupId));

        }

        /// <summary>
        /// Clears the list first, so each load replaces the earlier contents instead of adding to
        /// them.
        /// </summary>
        private void FillList(System.Collections.Generic.IEnumerable<GTSimpleProjectDto> entries)
        {
            Clear();
            foreach (GTSimpleProjectDto entry in entries)
            {
                Add(entry);
            }
        }
    }
}
