/*
 * Wraps one free-style project as a view model by copying its name and launch settings
 * (executable, arguments, working, data and project folders) into settable properties. The
 * constructor reads all values once, and the overridden FetchData and ChangeSetting have empty
 * bodies.
 */
using GARDENOR.Core.DApp.FreeStyle;
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.FreeStyle.UI
{
    public class GTFreeStyleInfoViewModel : GTGenericInfoViewModel
    {
        /// <summary>
        /// The program and folders the project starts with.
        /// </summary>
        public GTFreeStyleInfoViewModel(GTFreeStyleProject project, GTFreeStyleApp app)
        {
            // The string properties below hold values read once here, so later changes to
            // project.Prj do not show in them.
            Prj = project;
            // Name is read from the project itself, while the launch settings come from its inner
            // Prj.
            Name = project.Name;
            Executable = project.Prj.Executable;
            CommandArgs = project.Prj.CommandArgs;
            WorkingDir = project.Prj.WorkingDir;
            DataDir = project.Prj.DataDir;
            ProjectDir = project.Prj.ProjectDir;
        }

        public string CommandArgs { get; set; }
        public string DataDir { get; set; }
        /// <summary>
        /// The constructor does not set Dir, ErrorMsg, Information or WarningMsg, so they start
        /// null.
        /// </summary>
        public string Dir { get; set; }
        public string ErrorMsg { get; set; }
        public string Executable { get; set; }
        /// <summary>
        /// Both flags start false, and no code in this class sets them.
        /// </summary>
        public bool HasErrors { get; set; } = false;
        public bool HasWarnings { get; set; } = false;
        public string Information { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Prj is get-only; the constructor sets it to the project shown.
        /// </summary>
        public GTFreeStyleProject Prj { get; }

        public string ProjectDir { get; set; }

        /// <summary>
        /// SortPos starts at 0 because the constructor leaves it unset.
        /// </summary>
        public override int SortPos { get; set; }

        public string WarningMsg { get; set; }
        public string WorkingDir { get; set; }

        protected override void ChangeSetting(string propertyName)
        {
        }

        public override void FetchData(long id)
        {
        }

    }
}
