/*
 * Hooks each project view model's own PropertyChanged event to the abstract Save method through a
 * weak event manager when it is constructed, so derived classes decide how to persist each change.
 * Error always reports no validation error.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using GARDENOR.ViewModel;



namespace GARDENOR.Shared.ViewModel
{
    [PostSharp.Patterns.Model.NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTAbstractProjectViewModel<T> : GTAbstractHasToolTipViewModel<T>
        where T : GTAbstractToolTipViewModel
    {
        public override string Error
        {
            get
            {
                return string.Empty;
            }
        }
        protected bool IsInit = false;

        /// <summary>
        /// Save receives every property change, including changes to Title.
        /// </summary>
        protected GTAbstractProjectViewModel() =>
            WeakEventManager<GTAbstractProjectViewModel<T>, PropertyChangedEventArgs>.AddHandler(this, "PropertyChanged", Save);

        public string Title { get; set; }
        protected abstract void Save(object sender, PropertyChangedEventArgs e);

        private void RemoveSaveHandler()
        {
            WeakEventManager<GTAbstractProjectViewModel<T>, PropertyChangedEventArgs>.RemoveHandler(this, "PropertyChanged", Save);
        }
    }
}
