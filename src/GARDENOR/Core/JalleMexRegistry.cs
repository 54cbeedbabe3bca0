/*
 * Keeps an observable list of projects, identified by key plus group name, and keeps the group and
 * grouping view models in step with it. StoreProject inserts or replaces a project on the UI
 * thread and registers its group and standard grouping. AddAllProjects stores a batch, drops
 * projects absent from it, then runs the callback. Both view models are resolved from Ioc.Default
 * when the class is first used, so the container must be configured before then.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.ViewModel;
using NLog;
using Shared.DApp.Generic;
using Shared.Threading;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace GARDENOR.Core
{
    public class JalleMexRegistry : ObservableCollection<IGTGenericProject>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static readonly GTGroupViewModel GroupModelView = Ioc.Default.GetService<GTGroupViewModel>();
        private static readonly GTGroupingViewModel GroupingModelView = Ioc.Default.GetService<GTGroupingViewModel>();

        public void StoreProject(IGTGenericProject prj)
        {
            if (prj == null) Logger.Info("prj was null, not stored!");
            else
                GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // Group names are compared case-sensitively here, while AddAllProjects ignores
                    // case when deciding what to remove.
                    var foundProject = this.FirstOrDefault(x => (x.GetKey() == prj.GetKey()) && (prj.GetGroup().Name == x.GetGroup().Name));

                    if (foundProject == null)
                        Add(prj);
                    else
                        this[IndexOf(foundProject)] = prj;

                    if (!GroupModelView.Contains(prj.GetGroup())) GroupModelView.Add(prj.GetGroup());

                    // also save the project in the group, additional saving for standard groups
                    GroupingModelView.AddProjectToStandardGroup(prj.Id, prj.GetDefaultGrouping(), prj.ProjectType);
                    GroupingModelView.SetVisibilityForGroups(prj.Id, prj.ProjectType, prj.GetDefaultGrouping());
                });
        }

        internal void AddAllProjects(System.Collections.Generic.List<IGTGenericProject> projects, Action callback)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                foreach (var prj in projects)
                {
                    StoreProject(prj);
                }

                // Works on a copy so that Remove below does not change the sequence being
                // filtered.
                var oldProjectList = new System.Collections.Generic.List<IGTGenericProject>(this);
                var toRemove = oldProjectList.Where(oldProjects => projects.Find(x =>
                        x.GetKey() == oldProjects.GetKey() &&
                        x.GetGroup().Name.Equals(oldProjects.GetGroup().Name, StringComparison.OrdinalIgnoreCase)) ==
                    null).ToList();

                foreach (var i in toRemove)
                {
                    Remove(i);
                }
                callback?.Invoke();
            });

        }

        internal IGTGenericProject GetById(long id, JalleMexType prjType)
        {
            try
            {
                var t = JalleMexEnumHelper.GetProjectType(prjType);
                // Matches a stored project whose runtime type is the mapped type or one of its
                // base types; any exception, including one from the mapping, yields null.
                return this.FirstOrDefault(x => x.GetKey() == id && x.GetType().IsAssignableFrom(t));
            }
            catch
            {
                return null;
            }
        }
        internal void RemoveId(IGTGenericProject prj)
        {
            try
            {
                var t = prj.GetType();
                // Compares stored keys with prj.Id; First throws when nothing matches, and the
                // empty catch turns that into a no-op.
                var p = this.First(x => x.GetKey() == prj.Id && x.GetType().IsAssignableFrom(t));
                Remove(p);
            }
            catch
            {
                // ignored
            }
        }
    }
}
