/*
 * Keeps the license-server list for a view. It loads every record from the Creo database, sorted
 * by sort position, then display name, then id. It also keeps a second copy of the list that
 * starts with a blank entry. A database-loaded message triggers a reload, but only once for each
 * loaded context. Drag-and-drop saves the new row order to each record and broadcasts a
 * sort-changed message. Create and delete write to the database, reload the list and then fix the
 * current selection.
 */
using CreoApp.Database;
using GongSolutions.Wpf.DragDrop;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using PostSharp.Patterns.Model;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public class GTCreoLicServerViewModel : GTBindableBaseNoValidation, IGTHasFetch, IDropTarget
    {
        /// <summary>
        /// Entities object of the database last fetched for, compared by reference so only a newly
        /// loaded context causes another fetch.
        /// </summary>
        private object _fetchedFor;

        public GTCreoLicServerViewModel()
        {
            LicServer = new System.Collections.ObjectModel.ObservableCollection<GTCreoLicServerDto>();
            LicServerWithEmpty = new System.Collections.ObjectModel.ObservableCollection<GTCreoLicServerDto>();
            // The constructor call covers a database that is already loaded and the registration
            // covers later loads; the guard in FetchForLoadedDatabase stops both from fetching for
            // the same context.
            FetchForLoadedDatabase();
            GTMessenger.Register<GTDatabaseLoaded>(this, (_, _) => FetchForLoadedDatabase());
        }

        public GTCreoLicServerDto CurrentLicServer { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<GTCreoLicServerDto> LicServer { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<GTCreoLicServerDto> LicServerWithEmpty { get; set; }

        public void DragEnter(IDropInfo dropInfo)
        { }

        public void DragOver(IDropInfo dropInfo)
        {
            // Shows an insert marker and a move effect for any dragged data; Drop ignores data
            // that is not a license-server DTO.
            dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            dropInfo.Effects = System.Windows.DragDropEffects.Move;
        }

        public void DragLeave(IDropInfo dropInfo)
        { }

        public void Drop(IDropInfo dropInfo)
        {
            if (!(dropInfo.Data is GTCreoLicServerDto temp))
                return;

            // InsertIndex counts list rows starting at 0; when the target index is past the row's
            // current index, one is subtracted for the removed row. Example:
            // row index 1 dropped at InsertIndex 4 gives position 3.
            var list = LicServer.OrderBy(x => x.SortPos).ThenBy(x => x.DisplayName).ThenBy(x => x.IntId).ToList();
            var item = dropInfo.InsertIndex > list.IndexOf(temp) ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex;
            list.Remove(temp);
            // item is -1 only when InsertIndex is 0 and the dragged row is not in the list
            // (IndexOf gives -1, and 0 > -1); the row then goes first.
            if (item == -1)
                list.Insert(0, temp);
            else if (item > list.Count)
                list.Add(temp);
            else
                list.Insert(item, temp);

            // Each record gets its 0-based place in the reordered list and is saved on its own;
            // dragging the third of three rows to the top gives it 0 and the others 1 and 2.
            foreach (var entity in LicServer.OrderBy(x => x.SortPos).ThenBy(x => x.DisplayName).ThenBy(x => x.IntId))
            {
                entity.SortPos = list.IndexOf(entity);
                new GTCreoDatabase().UpdateCreoLicServer(entity);
            }
            GTMessenger.Send<GTSortChangedMessage>();
        }

        public void FetchData()
        {
            LicServer.Clear();
            LicServerWithEmpty.Clear();
            // Blank entry heads LicServerWithEmpty as an empty choice; LicServer has no blank
            // entry.
            LicServerWithEmpty.Add(new GTCreoLicServerDto());
            var db = new GTCreoDatabase();
            var nr = 1;
            foreach (var entity in db.GetAllCreoLicServer().OrderBy(x => x.SortPos).ThenBy(x => x.DisplayName).ThenBy(x => x.IntId))
            {
                // Renumbers the sorted records 1, 2, 3… in memory only; nothing is saved here.
                entity.SortPos = nr;
                LicServer.Add(entity);
                LicServerWithEmpty.Add(entity);
                nr++;
            }

            OnPropertyChanged(nameof(LicServer));
            OnPropertyChanged(nameof(LicServerWithEmpty));
        }

        /// <summary>
        /// Fetches once for each loaded database (its context), for the first to ask after the
        /// load: this view model's own handler or a page that reads the list in its handler.
        /// </summary>
        public GTCreoLicServerViewModel FetchForLoadedDatabase()
        {
            var loaded = ((GTAbstractDataBase)GTDataBase.GetInstance()).Entities;
            if (ReferenceEquals(loaded, _fetchedFor)) return this;
            _fetchedFor = loaded;
            FetchData();
            return this;
        }

        public void CreateNew()
        {
            var db = new GTCreoDatabase();
            var newEntity = db.CreateCreoLicServer();
            FetchData();
            // The new record is looked up by IntId in the reloaded list, so the selection is an
            // entry that the list itself holds; this gives null if none matches.
            CurrentLicServer = LicServer.FirstOrDefault(x => x.IntId == newEntity.IntId);
        }

        public void OnDelete(GTCreoLicServerDto key)
        {
            var db = new GTCreoDatabase();
            db.DeleteCreoLicServer(key);
            FetchData();
            if (LicServer.Contains(CurrentLicServer))
                return;

            SelectFirstMember();
        }

        private void SelectFirstMember()
        {
            try
            {
                // An empty list throws here, and the catch falls back to a blank DTO, so the
                // selection is never null after this method.
                CurrentLicServer = LicServer[0];
            }
            catch
            {
                CurrentLicServer = new GTCreoLicServerDto();
            }
        }
    }
}
