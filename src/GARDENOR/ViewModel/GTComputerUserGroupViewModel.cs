/*
 * Holds a bindable list of computer or user groups: CreateNewGroup creates a group in the database
 * and appends it, and each fetch replaces the whole list with the database's groups of one kind.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.DB;
using Shared.DB.DTO;

namespace GARDENOR.ViewModel
{
    public class GTComputerUserGroupViewModel : ObservableCollection<GTSimpleGroupDto>
    {
        public GTSimpleGroupDto CreateNewGroup(GTGroupType groupType)
        {
            GTSimpleGroupDto group = null;
            switch (groupType)
            {
                case GTGroupType.Computer:
                    group = ((IGTDataBaseCreate)GTDataBase.GetInstance()).CreateComputerGroup().ToSimpleGroup();
                    break;
                // Ldap creates nothing, so null is returned and the list stays unchanged.
                case GTGroupType.Ldap:
                    break;
                case GTGroupType.User:
                    group = ((IGTDataBaseCreate)GTDataBase.GetInstance()).CreateUserGroup().ToSimpleGroup();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(groupType), groupType, null);
            }

            if (group != null)
                Add(group);

            return group;
        }

        public void FetchComputerGroups()
        {
            FillList(GTDataBase.GetInstance().GetComputerGroupsAsList());
        }

        public void FetchUserGroups()
        {
            FillList(GTDataBase.GetInstance().GetUserGroupsAsList());
        }

        private void FillList(System.Collections.Generic.IEnumerable<Shared.DB.DTO.GTSimpleGroupDto> groups)
        {
            // Clearing first lets a fetch replace groups of the other kind; Contains then drops
            // repeats within the fetched sequence.
            this.Clear();

            foreach (var g in groups.Where(g=>!Contains(g)))
            {
                Add(g);
            }
        }
    }
}
