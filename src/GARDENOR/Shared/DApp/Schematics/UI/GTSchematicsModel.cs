/*
 * Acts as a view model for a schematics project, copying only the project name into Name while the
 * directory and language strings start empty and SortPos starts at zero.
 */
namespace GARDENOR.Shared.DApp.Schematics.UI
{
    using GARDENOR.Shared.DApp.Generic.ViewModel;
    using PostSharp.Patterns.Model;
    using GARDENOR.Core.DApp.Schematics;

    /// <summary>
    /// PostSharp adds property-change notifications to the settable properties, so bound UI sees
    /// updates when they are assigned.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSchematicsModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The information of the project's program.
        /// </summary>
        public GTSchematicsModel(GTSchematicsProject project, GTSchematicsApp app)
        {
            Name = project.Name;
        }

        /// <summary>
        /// These strings default to empty rather than null, so bindings and string operations get a
        /// non-null value before they are set.
        /// </summary>
        public string DataDir { get; set; } = string.Empty;

        public string Lang { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public string ProjectDir { get; set; } = string.Empty;

        public override int SortPos { get; set; } = 0;

        public string WorkingDir { get; set; } = string.Empty;

        protected override void ChangeSetting(string propertyName)
        {
        }

        public override void FetchData(long id)
        {
        }
    }
}
