/*
 * Keeps the library entries of one usage as a bindable list that mirrors database rows.
 * LoadAllLibraries fills it and adds a blank default entry. OnSave persists an entry, and OnDelete
 * removes one. Both keep a blank entry available. Each blank is built by Activator.CreateInstance,
 * so D needs a public constructor taking a name, usage type, usage id and library type.
 */
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System;
using Database.Model.Templates.System.Dto;
using Shared.DB.Enums;
using Shared.DB.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace GARDENOR.DApp.Inventor.UI.ViewModel
{
    public class GTInvLibEntryViewModel<D,E> : ObservableCollection<D>, IGTInvLibEntryModel
        where D: class, IGTInvLibDto
        where E: class,IGTInvLibEntity
    {
        #region Member

        private readonly object _lock = new object();
        /// <summary>
        /// LoadAllLibraries keeps this false until loading ends, so saves during loading return the
        /// entry unchanged without touching the database.
        /// </summary>
        private bool _isInit = false;
        #endregion

        #region Methods

        public void OnDelete(long id)
        {
            // First throws InvalidOperationException when no entry has this id.
            var libEntryDto = this.First(x => x.Id == id);
            new GTInventorDatabase().DeleteLib<D,E>(libEntryDto);
            this.Remove(libEntryDto);
            // Adds a blank entry of the deleted one's usage and type, so the list is never left
            // empty after a delete.
            if (this.Count == 0)
                this.Add((D)Activator.CreateInstance(typeof(D), "", libEntryDto.UsageType, libEntryDto.UsageId, libEntryDto.LibType)); // add default lib for Database
        }

        public IGTInvLibDto OnSave(long id, GTUsageType usageType, GTInvLibType libType)
        {
            var libEntryDto = this.First(x => x.Id == id);

            if (_isInit==false)
                return libEntryDto;

            libEntryDto = new GTInventorDatabase().SaveLibIncludingCopies <D,E>(libEntryDto) as D;

            // Saving the entry with id 0 appends a fresh blank entry for the next library, except
            // for Workspace libraries.
            if (id == 0 && !(libType == GTInvLibType.Workspace))
                this.Add((D)Activator.CreateInstance(typeof(D),"", usageType, libEntryDto.UsageId, libType)); // add default lib for Database

            return libEntryDto;
        }

        public void LoadAllLibraries(long id, GTUsageType usageType, GTInvLibType libType)
        {
            _isInit = false;

            var fromDb = new GTInventorDatabase().GetLibEntriesAsList<D>(id, usageType, libType);
            FillList(fromDb);

            // A Workspace load with two stored rows adds no blank, while a Workspace load with no
            // rows gets one. Every other library type always gets a blank appended.
            if (libType != GTInvLibType.Workspace || this.Count == 0)
                this.Add((D)Activator.CreateInstance(typeof(D), "", usageType, id, libType)); // add default lib for Database

            _isInit = true;
        }

        public IGTInvLibDto Find(string id)
        {
            lock (_lock)
            {
                try
                {
                    // Ids are compared as strings. When no entry matches, First throws and the
                    // catch turns that into null.
                    return this.First(x => x.Id.ToString()== id);
                }
                catch
                {
                    return null;
                }
            }
        }

        private void FillList(System.Collections.Generic.IEnumerable<D> entries)
        {
            this.Clear();
            foreach (D entry in entries)
            {
                this.Add(entry);
            }
        }
        #endregion
    }
}
