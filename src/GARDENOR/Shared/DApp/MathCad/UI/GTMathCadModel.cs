/*
 * Holds the display details of a MathCad project as a view model. Construction takes only the
 * project's name, and callers assign the directories, language and sort position afterwards.
 * PostSharp's NotifyPropertyChanged attribute adds change notification to the properties.
 */
using Newtonsoft.Json.Linq;
using PostSharp.Patterns.Model;
using GARDENOR;
using Newtonsoft.Json;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Core.DApp.MathCad;

namespace GARDENOR.Shared.DApp.MathCad.UI
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTMathCadModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The information of the project's program.
        /// </summary>
        public GTMathCadModel(GTMathCadProject project, GTMathCadApp app)
        {
            // Only the name comes from the project here, so the other properties stay null, and
            // SortPos stays zero, until they are set.
            Name = project.Name;
        }


        #region Public Properties

        public string DataDir { get; set; }

        public string Lang { get; set; }

        public string Name { get; set; }

        public string ProjectDir { get; set; }

        /// <summary>
        /// Overridden as an automatic property, so each model stores its own sort position.
        /// </summary>
        public override int SortPos { get; set; }

        public string WorkingDir { get; set; }

        #endregion Public Properties

        #region Protected Methods

        protected override void ChangeSetting(string propertyName)
        {
        }

        #endregion Protected Methods

        #region Public Methods

        public override void FetchData(long id)
        {
        }

        #endregion Public Methods


    }
}
