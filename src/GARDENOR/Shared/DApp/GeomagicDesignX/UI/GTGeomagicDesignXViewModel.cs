/*
 * Holds string settings for a Geomagic Design X project; only Name is filled at construction, and
 * the other properties stay null until assigned.
 */
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Core.DApp.GeomagicDesignX;

namespace GARDENOR.Shared.DApp.GeomagicDesignX.UI
{
    /// <summary>
    /// PostSharp adds property-change notification to this class, so the setters need no
    /// hand-written event raising.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTGeomagicDesignXViewModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The information of the project's program.
        /// </summary>
        public GTGeomagicDesignXViewModel(GTGeomagicDesignXProject project, GTGeomagicDesignXApp app)
        {
            // Name is read once here, so a later project rename does not reach this view model.
            Name = project.Name;
        }

        public string DataDir { get; set; }
        public string Lang { get; set; }
        public string Name { get; set; }
        public string ProjectDir { get; set; }
        public override int SortPos { get; set; }
        public string WorkingDir { get; set; }

        protected override void ChangeSetting(string propertyName)
        {
        }

        public override void FetchData(long id)
        {
        }
    }
}
