/*
 * Generic base view model that holds a record in Tbl and saves it on every property change. The
 * constructor subscribes Save to the view model's own PropertyChanged event, and Dispose removes
 * that subscription. Save does nothing until IsInit is true.
 */
using System;
using System.ComponentModel;
using System.Windows;
using CreoApp.Database;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;
using Shared.ViewModel;
using PostSharp.Patterns.Model;

namespace GARDENOR.Shared.ViewModel
{
    [NotifyPropertyChanged]
    public abstract class GTGenericViewModel<T, U> : GTAbstractHasToolTipViewModel<U>, IGTHasFetch, IDisposable
    where U : GTAbstractToolTipViewModel
    {

        private T _tbl;

        /// <summary>
        /// While false, property changes made during loading are not persisted.
        /// </summary>
        protected bool IsInit;

        protected GTGenericViewModel() => WeakEventManager<GTGenericViewModel<T, U>, PropertyChangedEventArgs>.AddHandler(this, nameof(PropertyChanged), Save);

        public abstract void FetchData();

        public T Tbl
        {
            get { return _tbl; }
            protected set
            {
                _tbl = value;
            }
        }

        public void Dispose()
        {
            // After this, property changes no longer reach the database.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Save handler is removed whatever disposing is, so overrides must call this base
        /// method to keep that.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ReleaseUnmanagedResources();
        }

        private void ReleaseUnmanagedResources()
        {
            WeakEventManager<GTGenericViewModel<T, U>, PropertyChangedEventArgs>.RemoveHandler(this, nameof(PropertyChanged), Save);
        }

        private void Save(object sender, PropertyChangedEventArgs e)
        {
            if (!IsInit) return;

            // The exact runtime type of Tbl picks the store: a system-environment table goes to
            // GTDataBase and a project DTO to GTCreoDatabase. Subclasses of either type and any
            // other type are not saved.
            if (Tbl.GetType() == typeof(GTTblCreoSystemEnv)) 
                GTDataBase.GetInstance().Save((object)Tbl as IGTCreoSystemEnvs);
            else if (Tbl.GetType() == typeof(GTCreoProjectDto))
                new GTCreoDatabase().SaveProject((object)Tbl as GTCreoProjectDto);           
        }
    }
}
