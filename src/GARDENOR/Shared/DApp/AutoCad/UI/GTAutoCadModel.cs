/*
 * Holds a project's name and folder paths for display, keeping only a weak reference to the
 * project. Calc refreshes every property through the dispatcher helper, taking paths from the
 * project settings and falling back to other sources for the install folder.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Shared.Extensions;
using PostSharp.Patterns.Model;
using GARDENOR.Shared.DApp;
using GARDENOR.Core.DApp.AutoCad;
using Shared.Threading;
using GARDENOR.Shared.DApp.Generic.ViewModel;

namespace GARDENOR.Shared.DApp.AutoCad.UI
{
    [NotifyPropertyChanged]
    public class GTAutoCadModel : GTGenericInfoViewModel
    {
        public GTAutoCadModel(GTAutoCadProject project)
        {
            // Weak so this model does not keep the project alive; once it is collected, Calc
            // leaves the properties unchanged.
            Prj = new WeakReference<GTAutoCadProject>(project);
            Name = project.Name;
        }

        #region Properties
        public string DataDir { get; set; }
        public string InstallDir { get; set; }
        public string Name { get; set; }
        public WeakReference<GTAutoCadProject> Prj { get; }
        public string ProjectDir { get; set; }

        public override int SortPos { get; set; }
        public string WorkingDir { get; set; }
        #endregion
        #region Methods
        protected override void ChangeSetting(string propertyName) { }

        public void Calc()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Prj.TryGetTarget(out GTAutoCadProject prj);
                if (prj == null) return;

                Name = prj.Prj.ProjectName;
                ProjectDir = prj.Prj.ProjectDir;
                DataDir = prj.Prj.DataDir;
                WorkingDir = prj.Prj.StartupFolder;
                InstallDir = prj.SysEnv.InstallDir;

                // Install folder order: the project's own value when Version is 0 and non-empty,
                // otherwise the system environment value.
                if (prj.Prj.Version == 0 && !prj.Prj.InstallDir.IsEmpty()) InstallDir = prj.Prj.InstallDir;

                // Last fallback when both earlier sources gave an empty path.
                if (InstallDir.IsEmpty()) InstallDir = prj.App.AppDefinition.InstallPath;
            });

        }
        #endregion
        public override void FetchData(long id)
        {

        }
    }
}
