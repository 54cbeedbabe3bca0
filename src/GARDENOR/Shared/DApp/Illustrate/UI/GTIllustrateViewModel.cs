/*
 * Holds display values for one illustrate project as a view model derived from
 * GTGenericInfoViewModel. Callers fill in the directory, language and sort values after
 * construction through plain property setters.
 */
using GARDENOR.Shared;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using PostSharp.Patterns.Model;
using System.Xml.Serialization;
using GARDENOR.Core.DApp.Illustrate;

namespace GARDENOR.Shared.DApp.Illustrate.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties=true)]
    public class GTIllustrateViewModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The information of the project's program.
        /// </summary>
        public GTIllustrateViewModel(GTIllustrateProject project, GTIllustrateApp app)
        {
            // Only the project's name is copied here. DataDir, Lang, ProjectDir and WorkingDir
            // start as null and SortPos as 0.
            Name = project.Name;
        }

        /// <summary>
        /// The directory properties are plain get and set pairs with no checks, so null, empty or
        /// relative paths are stored exactly as given.
        /// </summary>
        private string _DataDir;
		public string DataDir
		{
			get { return _DataDir; }
			set { _DataDir = value; }
		}
        private string _Lang;
        public string Lang
        {
            get { return _Lang; }
            set { _Lang = value; }
        }
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _ProjectDir;
        public string ProjectDir
        {
            get { return _ProjectDir; }
            set { _ProjectDir = value; }
        }
        private int _SortPos;
        /// <summary>
        /// Overrides the base sort key with a local field, so ordering uses whatever value a caller
        /// last assigned.
        /// </summary>
        public override int SortPos
        {
            get { return _SortPos; }
            set { _SortPos = value; }
        }
        private string _WorkingDir;
        public string WorkingDir
        {
            get { return _WorkingDir; }
            set { _WorkingDir = value; }
        }

        protected override void ChangeSetting(string propertyName)
        {
        }

        public override void FetchData(long id)
        {
        }
    }
}
