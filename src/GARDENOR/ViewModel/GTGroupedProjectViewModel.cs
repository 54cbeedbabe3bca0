/*
 * Pairs a group name with an observable collection of generic projects, with property-change
 * notification added by the PostSharp aspect.
 */
using PostSharp.Patterns.Model;
using Shared.ViewModel;
using System.Collections.ObjectModel;
using Shared.DApp.Generic;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTGroupedProjectViewModel : GTBindableBaseNoValidation
    {


        public string GroupName
        {
            get;
            set;
        }
        /// <summary>
        /// Adding or removing projects raises the collection's own events, and assigning a new
        /// collection notifies through this property.
        /// </summary>
        public ObservableCollection<IGTGenericProject> Projects
        {
            get;
            set;
        }
    }
}
