/*
 * Base view model that loads a system-environment record by id and writes it back to the database
 * each time one of its own properties changes, but only once IsInit is true. The constructor
 * attaches Save to the view model's own PropertyChanged event through WeakEventManager. FetchData
 * clears IsInit before loading, so saving stays off until derived code sets the flag again.
 */
using System.ComponentModel;
using System.Windows;
using global::Database.Model.Templates.System;
using global::Shared.DB.Enums;
using global::Shared.Util;
using global::Shared.ViewModel;
using GARDENOR.Shared.DB;
using NLog;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTAbstractSystemEnvViewModel<I, T> : GTAbstractHasToolTipViewModel<T>
        where I : class, IGTHasIdentifier, IGTSystemEnvs
        where T : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// Gates Save: while false, property changes are ignored and nothing is written.
        /// </summary>
        protected bool IsInit;
        protected I TblSystemEnv;

        protected GTAbstractSystemEnvViewModel() =>
            WeakEventManager<GTAbstractSystemEnvViewModel<I, T>, PropertyChangedEventArgs>
                .AddHandler(this, "PropertyChanged", Save);

        public string Title { get; set; }

        public virtual void FetchData(long id,
            GTAccessGroupType type)
        {
            // Cleared before the new record is loaded so that changes raised while it is being
            // applied are not saved as edits.
            IsInit = false;
            TblSystemEnv = GTDataBase.GetInstance()
                .GetSystemEnv<I>(id);
        }

        private void Save(object sender,
            PropertyChangedEventArgs args)
        {
            if (IsInit)
                GTDataBase.GetInstance()
                        .Save(TblSystemEnv);
        }

        private void Unregister()
        {
            // IMPORTANT to release this object from garbage collection!
            WeakEventManager<GTAbstractSystemEnvViewModel<I, T>, PropertyChangedEventArgs>
                .RemoveHandler(this, "PropertyChanged", Save);
        }
    }
}
