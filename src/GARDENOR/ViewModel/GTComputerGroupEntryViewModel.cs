/*
 * An observable list of computer entries for binding. It is filled from the GTDataBase singleton
 * in one of three ways: by group, by named group, or with all computers. Saves, deletes and
 * removals from a group or role are written to the database and applied to the list. The _isInit
 * flag is false until a fill completes and stays false while one runs. During that time OnSave
 * returns the entry without writing it.
 */
using System.Collections.ObjectModel;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.DTO;
using Shared.DB.Enums;
using GARDENOR.Shared.DB;
using System.Linq;

namespace GARDENOR.ViewModel
{
    public class GTComputerGroupEntryViewModel : ObservableCollection<GTSimpleGroupEntryDto>
    {
        private bool _isInit;

        public void FetchNamedComputerGroupsEntries(long id)
        {
            _isInit = false;
            FillList(GTDataBase.GetInstance().GetNamedComputerGroupsEntriesAsList(id));
            _isInit = true;
        }

        /// <summary>
        /// A Computergroup type removes the computer by cid alone; any other type removes it from
        /// role rid. The database call runs before the list lookup, and First throws if no entry
        /// has Id cid.
        /// </summary>
        public void OnRemoveComputerFromGroup(long cid, long rid, GTAccessGroupType type)
        {
            if (type == GTAccessGroupType.Computergroup)
                GTDataBase.GetInstance().RemoveComputerFromGroup(cid);
            else
                GTDataBase.GetInstance().RemoveComputerFromRole(cid,rid);

            var entry = this.First(x => x.Id == cid);
            Remove(entry);
        }


        internal void FetchComputerGroupsEntries(long id)
        {
            _isInit = false;
            FillList(GTDataBase.GetInstance().GetComputerGroupsEntriesAsList(id));
            _isInit = true;
        }


        internal void LoadAllComputers(bool addEmpty)
        {
            _isInit = false;
            FillList(GTDataBase.GetInstance().GetAllComputerAsList());
            // A blank entry with id 0 is the row a new computer is entered in (see OnSave).
            if (addEmpty)
                Add(new GTSimpleGroupEntryDto("", GTGroupType.Computer, 0L));
            _isInit = true;
        }

        internal void OnDelete(long id)
        {
            var entry = this.First(x => x.Id == id);
            GTDataBase.GetInstance().DeleteComputer(id);
            Remove(entry);
        }

        /// <summary>
        /// Saving the blank id-0 row appends a new blank row, so one empty row stays available for
        /// the next computer. The returned value is what SaveComputer gives back.
        /// </summary>
        internal GTSimpleGroupEntryDto OnSave(long id)
        {
            var entry = this.First(x => x.Id == id);
            if (!_isInit)
                return entry;
            entry = GTDataBase.GetInstance().SaveComputer(entry);
            if (id == 0L)
                Add(new GTSimpleGroupEntryDto("", GTGroupType.Computer, 0L));
            return entry;
        }

        /// <summary>
        /// Items are cleared and added one at a time, so bound views get a change notification per
        /// item.
        /// </summary>
        private void FillList(System.Collections.Generic.IEnumerable<GTSimpleGroupEntryDto> entries)
        {
            Clear();
            foreach (var computer in entries)
            {
                Add(computer);
            }
        }
    }
}
