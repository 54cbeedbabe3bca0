/*
 * Exposes a KeyVR project as a bindable view model; only Name is filled from the project at
 * construction, and the other properties keep their defaults until set.
 */
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Core.DApp.KeyVR;



namespace GARDENOR.Shared.DApp.KeyVR.UI
{
    /// <summary>
    /// PostSharp raises PropertyChanged for auto-implemented properties; ExcludeExplicitProperties
    /// leaves out any with hand-written accessors.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]

    public class GTKeyVrModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The information of the project's program.
        /// </summary>
        public GTKeyVrModel(GTKeyVrProject project, GTKeyVrApp app)
        {
            // The name is copied once, so later renames of the project do not show here.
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
