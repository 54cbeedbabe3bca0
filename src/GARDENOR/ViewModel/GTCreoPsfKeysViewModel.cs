using System.Collections.ObjectModel;
using System.Linq;
using CreoApp.Database;
using GARDENOR.Shared.DB.DTO;
using GongSolutions.Wpf.DragDrop;
using PostSharp.Patterns.Model;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// List of the Creo PSF start keys on the configurator's key page: the keys in their sort
    /// order, the selected key, creating and deleting keys, and reordering them by drag and drop.
    /// The key being edited is saved by GTCreoPsfKeysView.
    /// </summary>
    [NotifyPropertyChanged]
    public class GTCreoPsfKeysViewModel : GTBindableBaseNoValidation, IGTHasFetch, IDropTarget
    {
        public GTCreoPsfKeysViewModel()
        {
            PsfKeys = new ObservableCollection<GTCreoLicFilesDto>();
            FetchData();
        }

        public GTCreoLicFilesDto CurrentPsf { get; set; }

        public ObservableCollection<GTCreoLicFilesDto> PsfKeys { get; set; }

        public void DragEnter(IDropInfo dropInfo)
        { }

        public void DragOver(IDropInfo dropInfo)
        {
            dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            dropInfo.Effects = System.Windows.DragDropEffects.Move;
        }

        public void DragLeave(IDropInfo dropInfo)
        { }

        /// <summary>
        /// Moves the dropped key to the insert position and stores the new position of every key,
        /// as the licence server list does.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            if (!(dropInfo.Data is GTCreoLicFilesDto temp))
                return;

            // InsertIndex counts list rows starting at 0; one is subtracted when the target lies
            // behind the row's current index, for the removed row.
            var list = PsfKeys.OrderBy(x => x.SortPos).ThenBy(x => x.DisplayName).ThenBy(x => x.IntId).ToList();
            var item = dropInfo.InsertIndex > list.IndexOf(temp) ? dropInfo.InsertIndex - 1 : dropInfo.InsertIndex;
            list.Remove(temp);
            if (item == -1)
                list.Insert(0, temp);
            else if (item > list.Count)
                list.Add(temp);
            else
                list.Insert(item, temp);

            var db = new GTCreoDatabase();
            foreach (var entity in PsfKeys)
            {
                entity.SortPos = list.IndexOf(entity);
                db.UpdateCreoPsfFile(entity);
            }

            GTMessenger.Send<GTSortChangedMessage>();
        }

        /// <summary>
        /// Reloads the keys from the database, numbering their positions from 1 in sort order
        /// (in memory only), and keeps the selection when the key is still there.
        /// </summary>
        public void FetchData()
        {
            var selectedId = CurrentPsf?.IntId;
            PsfKeys.Clear();
            var nr = 1;
            foreach (var entity in new GTCreoDatabase().GetAllPsfKeys().OrderBy(x => x.SortPos).ThenBy(x => x.DisplayName).ThenBy(x => x.IntId))
            {
                entity.SortPos = nr;
                PsfKeys.Add(entity);
                nr++;
            }

            CurrentPsf = PsfKeys.FirstOrDefault(x => x.IntId == selectedId) ?? PsfKeys.FirstOrDefault();
            OnPropertyChanged(nameof(PsfKeys));
        }

        /// <summary>
        /// Creates a new key in the database and selects it.
        /// </summary>
        public void CreateNew()
        {
            var newEntity = new GTCreoDatabase().CreatePsfKey();
            FetchData();
            CurrentPsf = PsfKeys.FirstOrDefault(x => x.IntId == newEntity.IntId);
        }

        /// <summary>
        /// Deletes the key from the database; the selection moves to the first key when the
        /// deleted one was selected.
        /// </summary>
        public void OnDelete(GTCreoLicFilesDto key)
        {
            new GTCreoDatabase().DeletePsfKey(key);
            FetchData();
        }
    }
}
