/*
 * Holds display information for a KeyShot project as a view model built on the generic info view
 * model. The constructor copies only the project's name. The other properties are plain fields
 * that callers assign afterward. The settings-change and data-fetch overrides are empty, so
 * neither a setting change nor a fetch does further work here.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;
using PostSharp.Patterns.Model;
using GARDENOR.Core.DApp.KeyShot;

namespace GARDENOR.Shared.DApp.KeyShot.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTKeyShotModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The information of the project's program.
        /// </summary>
        public GTKeyShotModel(GTKeyShotProject project, GTKeyShotApp app)
        {
            // Only the name is taken from the project; DataDir, Lang, ProjectDir and WorkingDir
            // stay null, and SortPos stays zero, until assigned.
            Name = project.Name;
        }

        private string datadir;
        private string lang;
        private string name;
        private string projectdir;
        private int sortpos;
        private string workingdir;

        #region property field
        /// <summary>
        /// Replaces the base sort position with a locally stored value that defaults to zero.
        /// </summary>
        public override int SortPos
        {
            get => this.sortpos;
            set => this.sortpos = value;
        }

        public string DataDir
        {
            get => this.datadir;
            set => this.datadir = value;
        }

        public string Lang
        {
            get => this.lang;
            set => this.lang = value;
        }

        public string Name
        {
            get => this.name;
            set => this.name = value;
        }

        public string ProjectDir
        {
            get => this.projectdir;
            set => this.projectdir = value;
        }

        public string WorkingDir
        {
            get => this.workingdir;
            set => this.workingdir = value;
        }
        #endregion

        #region Event handle method ,etc
        /// <summary>
        /// Empty override: a setting change on any property leads to no further action in this
        /// class.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
        }
        #endregion

        #region Database Method   
        /// <summary>
        /// Empty override: any id loads nothing and leaves every property as it was.
        /// </summary>
        public override void FetchData(long id)
        {
        }
        #endregion
    }
}
