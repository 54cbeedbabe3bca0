using Database.Model.Templates.System;
using GARDENOR.Shared.DB.DTO;
using NLog;
using PostSharp.Patterns.Model;
using Shared.DB.Model;
using Shared.ViewModel;
using System.Collections.ObjectModel;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// PostSharp weaves change notification into these plain setters at build time, so adding
    /// manual raise calls or backing logic here would duplicate the announcements.
    /// </summary>
    [NotifyPropertyChanged]
    public class GTUserProjectDetailsViewModel : GTBindableBaseNoValidation
    {

        ObservableCollection<GTGroupedProjectViewModel> projectGroups;
        /// <summary>
        /// Assigning a new collection raises the property change; adding or removing groups inside
        /// it is announced by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<GTGroupedProjectViewModel> ProjectGroups { get => projectGroups; set => projectGroups = value; }

        string userName;
        public string UserName { get => userName; set => userName = value; }

    }
}
