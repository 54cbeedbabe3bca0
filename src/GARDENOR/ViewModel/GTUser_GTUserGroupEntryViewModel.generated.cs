/*
 * Provides ObservableCollection lists of user, computer and project group entries that a view can
 * bind to, each filled from GTDataBase query results. Every Load or Fetch call replaces the whole
 * list through FillList. The static OnAdd methods only write to the database, so callers must
 * reload a list to see the change. The instance methods for remove, delete and save update the
 * database and then adjust the matching entry in the list. Id 0 marks the blank row where a new
 * user is typed.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.DTO;
using Shared.DB.Enums;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// Removes a user from a right group in the database only; the entry stays in the collection.
    /// </summary>
    public class GTUserGroupRightEntryViewModel : GTUserGroupEntryViewModel
    {
        public void DeleteUserFomGroup(long userId, long groupId)
        {
            GARDENOR.Shared.DB.GTDataBase.GetInstance().RemoveUserFromRightGroup(userId, groupId);
        }
    }

    /// <summary>
    /// Holds GTSimpleGroupEntryDto rows, each found by its Id, so the remove, delete and save
    /// methods expect ids to be unique within the list.
    /// </summary>
    public class GTUserGroupEntryViewModel : ObservableCollection<GTSimpleGroupEntryDto>
    {
        public void LoadAllComputerNotInGroup(GTSimpleGroupDto group)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetAllComputerNotInGroupAsList(group));
        }

        public void LoadAllNamedComputerNotInGroup(long groupId)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetAllNamedComputerNotInGroupAsList(groupId));
        }

        public void LoadAllNamedUsersNotInGroup(long groupId)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetAllNamedUsersNotInGroupAsList(groupId));
        }

        public void LoadAllUsers(bool addEmpty)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetAllUsersAsList());
            // The blank row with id 0, appended after the users, is where a new user is entered
            // (see OnSave).
            if (addEmpty) Add(new GTSimpleGroupEntryDto(string.Empty, GTGroupType.User, 0));
        }

        public void LoadAllUsersNotInGroup(GTSimpleGroupDto group)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetAllUsersNotInGroupAsList(group));
        }


        public static void OnAddComputerToGroup(long id, GTSimpleGroupDto group)
        {
            GARDENOR.Shared.DB.GTDataBase.GetInstance().AddComputerToGroup(id, group);
        }

        public static void OnAddNamedComputerToGroup(long id, long groupId)
        {
            GARDENOR.Shared.DB.GTDataBase.GetInstance().AddNamedComputerToGroup(id, groupId);
        }

        public static void OnAddNamedUserToGroup(long id, long groupId)
        {
            GARDENOR.Shared.DB.GTDataBase.GetInstance().AddNamedUserToGroup(id, groupId);
        }

        public static void OnAddUserToGroup(long id, GTSimpleGroupDto group)
        {
            GARDENOR.Shared.DB.GTDataBase.GetInstance().AddUserToGroup(id, group);
        }

        /// <summary>
        /// The database call depends on the access group type, and other types skip it. In every
        /// case the entry whose Id equals uid is then removed from the list.
        /// </summary>
        public void OnRemoveUserFromGroup(long uid, long rid, GTAccessGroupType type)
        {
            if (type == GTAccessGroupType.Usergroup)
                GARDENOR.Shared.DB.GTDataBase.GetInstance().RemoveUserFromGroup(uid);
            else if (type == GTAccessGroupType.Role)
                GARDENOR.Shared.DB.GTDataBase.GetInstance().RemoveUserFromRole(uid, rid);

            // First throws InvalidOperationException when no entry has this id. By this point the
            // database change has already been made.
            GTSimpleGroupEntryDto item = this.First((x) => x.Id == uid);
            this.Remove(item);
        }

        internal void FetchNamedUserGroupsEntries(long id)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetNamedUserGroupsEntriesAsList(id));
        }

        internal void FetchUnitEntries(long id)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetAllUsersNotInUnitAsList());
        }

        internal void FetchUserGroupsEntries(long id)
        {
            FillList(GARDENOR.Shared.DB.GTDataBase.GetInstance().GetUserGroupsEntriesAsList(id));
        }

        /// <summary>
        /// The entry is looked up before the database delete, so an unknown id throws before
        /// anything is deleted.
        /// </summary>
        internal void OnDelete(long id)
        {
            GTSimpleGroupEntryDto item = this.First((x) => x.Id == id);
            GARDENOR.Shared.DB.GTDataBase.GetInstance().DeleteUser(id);
            Remove(item);
        }

        /// <summary>
        /// Saves the list entry that has this id and returns the result of SaveUser after
        /// UpdateUser has been called on it.
        /// </summary>
        internal GTSimpleGroupEntryDto OnSave(long id)
        {
            GTSimpleGroupEntryDto item = this.First((x) => x.Id == id);
            item = GARDENOR.Shared.DB.GTDataBase.GetInstance().SaveUser(item);
            item.UpdateUser();

            // Saving from the blank id-0 row adds a new user, so another empty row is added to
            // take the next one.
            if (id == 0) Add(new GTSimpleGroupEntryDto(string.Empty, GTGroupType.User, 0));

            return item;
        }

        /// <summary>
        /// Clear raises a single reset notification and each Add raises one more, so the view sees
        /// every row arrive.
        /// </summary>
        private void FillList(System.Collections.Generic.IEnumerable<GTSimpleGroupEntryDto> entries)
        {
            Clear();
            foreach (GTSimpleGroupEntryDto entry in entries)
            {
                Add(entry);
            }
        }
    }

    public class GTUserGroupPrjEntryViewModel : GTUserGroupEntryViewModel
    {
    }
}
