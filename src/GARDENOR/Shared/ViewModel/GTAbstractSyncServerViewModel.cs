/*
 * Abstract view model that writes its sync server record and system environment record to the
 * database each time one of its properties raises PropertyChanged, but only once IsInit is true.
 */
using System.ComponentModel;
using System.Windows;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Quartz;
using PostSharp.Patterns.Model;
using Shared.DB.DTO;
using Shared.ViewModel;

namespace GARDENOR.Shared.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTAbstractSyncServerViewModel : GTBindableBase
    {
        /// <summary>
        /// Subscribes Save to this object's own PropertyChanged, so every raised property change
        /// triggers a save attempt.
        /// </summary>
        protected GTAbstractSyncServerViewModel() =>
            WeakEventManager<GTAbstractSyncServerViewModel, PropertyChangedEventArgs>.AddHandler(this, "PropertyChanged", Save);

        #region fields

        internal GTQuartzScheduler Scheduler { get; }
        public string Title { get; set; }

        #endregion

        #region attributes

        /// <summary>
        /// While false, Save returns at once, so changes made while the fields are being filled are
        /// not written.
        /// </summary>
        protected bool IsInit = false;
        protected GTSyncServerDto TblSyncServer;
        protected IGTStandardSystemEnvs TblSystemEnv;

        #endregion

        #region methods

        private void Save(object sender, PropertyChangedEventArgs e)
        {
            if (!IsInit) return;

            // Both records are written on every change and the fields are replaced with the values
            // the database calls return.
            TblSyncServer = GTDataBase.GetInstance().SaveSyncServer(TblSyncServer);
            TblSystemEnv = GTDataBase.GetInstance().Save<IGTStandardSystemEnvs>(TblSystemEnv);
        }

        /// <summary>
        /// Detaches the handler added in the constructor; after this, property changes no longer
        /// save.
        /// </summary>
        private void RemoveSaveHandler() =>
            WeakEventManager<GTAbstractSyncServerViewModel, PropertyChangedEventArgs>.RemoveHandler(this, "PropertyChanged", Save);

        #endregion
    }
}
