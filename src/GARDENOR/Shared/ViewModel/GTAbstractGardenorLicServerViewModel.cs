/*
 * Base view model for a license-server record that saves the record whenever any of its properties
 * changes. The constructor hooks Save onto the view model's own PropertyChanged event, and Save
 * writes only once IsInit is true.
 */
using GARDENOR.Shared.DB;
using Shared.DB.Model;
using Shared.ViewModel;
using System.ComponentModel;
using System.Windows;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.ViewModel
{
    [NotifyPropertyChanged]
    public abstract class GTAbstractGardenorLicServerViewModel : GTBindableBase
    {

        private string _title;
        /// <summary>
        /// Until this is true, Save ignores property changes, so values assigned while loading are
        /// not written back.
        /// </summary>
        protected bool IsInit;

        protected GARDENORLicServer TblLicServer;

        protected GTAbstractGardenorLicServerViewModel() =>
            WeakEventManager<GTAbstractGardenorLicServerViewModel, PropertyChangedEventArgs>.AddHandler(this, nameof(PropertyChanged), Save);

        /// <summary>
        /// With the NotifyPropertyChanged aspect, setting Title raises PropertyChanged and so leads
        /// to a save.
        /// </summary>
        public string Title
        {            
            get => _title;
            set => _title = value;
        }

        private void Save(object sender, PropertyChangedEventArgs e)
        {
            if (!IsInit) return;

            // The returned record replaces the field, so later saves start from what the database
            // gave back.
            TblLicServer = GTDataBase.GetInstance().SaveGardenorLicServer(TblLicServer);

        }

        private void ReleaseUnmanagedResources()
        {
            WeakEventManager<GTAbstractGardenorLicServerViewModel, PropertyChangedEventArgs>.RemoveHandler(this, nameof(PropertyChanged), Save);
        }
    }
}
