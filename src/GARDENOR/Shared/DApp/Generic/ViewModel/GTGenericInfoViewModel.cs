using PostSharp.Patterns.Model;
using Shared.DApp.Generic;

namespace GARDENOR.Shared.DApp.Generic.ViewModel
{
    /// <summary>
    /// Base of the information view models of the projects; they can be sorted in the project
    /// lists (IGTIsSortable).
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTGenericInfoViewModel : GTAppViewModel, IGTIsSortable
    {
        public int GroupPos { get; set; }

        public abstract int SortPos { get; set; }

        public abstract void FetchData(long id);

        /// <summary>
        /// Tells the views that the list of all selectable configurations has changed.
        /// </summary>
        public void RefreshSelectableAllProperty()
        {
            OnPropertyChanged("SelectableConfigProViewModelAll");
        }
    }
}
