/*
 * Holds display information for one drafting project as a view model built on the generic info
 * view model. The constructor copies only the project's name, so the directory, language and sort
 * position properties stay null or zero until a caller sets them. Each property reads and writes
 * its own field, and the class-level PostSharp aspect supplies change notification.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;
using GARDENOR.Core.DApp.CedDrafting;

namespace GARDENOR.Shared.DApp.CedDrafting.UI
{
    /// <summary>
    /// PostSharp weaves PropertyChanged raising into the property setters, so the plain setters
    /// below still notify bound views.
    /// </summary>
    [NotifyPropertyChanged]
    public class GTDraftingViewModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The information of the project's program.
        /// </summary>
        public GTDraftingViewModel(GTDraftingProject project, GTDraftingApp app)
        {
            Name = project.Name;
        }

        string _dataDir;
        public string DataDir
        {
            get { return _dataDir; }
            set { _dataDir = value; }
        }
        string _lang;
        public string Lang
        {
            get { return _lang; }
            set { _lang = value; }
        }

        string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        string _Projectfoldername;
        public string ProjectDir
        {
            get { return _Projectfoldername; }
            set { _Projectfoldername = value; }
        }

        int _sortpos;
        /// <summary>
        /// Overrides the base sort position with a local field.
        /// </summary>
        public override int SortPos
        {
            get => _sortpos;
            set => _sortpos = value;
        }

        string _workingDir;
        public string WorkingDir
        {
            get { return _workingDir; }
            set { _workingDir = value; }
        }

        protected override void ChangeSetting(string propertyName)
        {

        }

        public override void FetchData(long id)
        {
        }
    }
}
