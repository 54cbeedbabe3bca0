using System.Windows.Data;

namespace GARDENOR.Shared.ViewModel
{
    public partial class GTFilteredProjects
    {
        /// <summary>
        /// Puts the registry's projects behind the filtered view.
        /// </summary>
        private void pcb()
        {
            FilteredProjects = new CollectionViewSource { Source = _projects };
            FilteredProjects.Filter += ApplyFilter;
        }
    }
}
