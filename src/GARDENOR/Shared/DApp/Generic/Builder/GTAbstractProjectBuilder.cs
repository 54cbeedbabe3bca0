using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core;
using GARDENOR.Shared.DB;
using NLog;
using Shared.AppStatus;
using Shared.Util;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.License;

namespace GARDENOR.Shared.DApp.Generic.Builder
{
    /// <summary>
    /// Builds the projects of one CAD program from their configurations. Create builds them all
    /// (nothing when the builder is not active); CreateOne builds one again and puts it into the
    /// project registry. A project that cannot be built is logged and left out.
    /// </summary>
    public abstract class GTAbstractProjectBuilder<Lc, Pc> : IJalleMexBuilder<Pc>
        where Lc : GTAbstractLicenseContext where Pc : class, IJalleMexConfiguration
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected GTAbstractProjectBuilder(Lc licContext)
        {
            LicContext = licContext;
        }

        protected Lc LicContext { get; }

        public IEnumerable<IGTGenericProject> Create(bool force) => IsActive() ? DoCreate(force) : new List<IGTGenericProject>(0);

        public List<IGTGenericProject> DoCreate(bool force) => CreateAllProjects(GetProjects() ?? new List<Pc>(0));

        public IGTGenericProject CreateOne(Pc prj)
        {
            var project = Build(prj);
            if (project != null)
            {
                Ioc.Default.GetService<JalleMexRegistry>()?.StoreProject(project);
            }

            return project;
        }

        public abstract IGTGenericProject DoCreateOne(Pc prj);

        protected virtual List<IGTGenericProject> CreateAllProjects(List<Pc> projects)
        {
            var list = new List<IGTGenericProject>(projects.Count);
            foreach (var prj in projects)
            {
                var project = Build(prj);
                if (project != null)
                {
                    list.Add(project);
                }
            }

            return list;
        }

        protected abstract List<Pc> GetProjects();

        protected virtual bool IsActive() => true;

        /// <summary>
        /// The configurator builds every project, also those of programs not installed here.
        /// </summary>
        protected static bool IsAdmin => GTGlobals.AppStatus.Contains(GTAppStates.Admin);

        /// <summary>
        /// The configurations this user may start: those without groups and those of a group the
        /// user (or everybody) belongs to, once each; locked ones are left out.
        /// </summary>
        protected static List<Pc> GetProjectsForUser() =>
            GTDataBase.GetInstance().GetProjectForUser(GTAppUtil.GetUserName()).Values
                      .SelectMany(x => x)
                      .OfType<Pc>()
                      .GroupBy(x => x.ProjectId)
                      .Select(x => x.First())
                      .ToList();

        /// <summary>
        /// The newest of the given definitions, or null.
        /// </summary>
        protected static D Newest<D>(IEnumerable<IGTAppDefinition> definitions) where D : class, IGTAppDefinition =>
            definitions.OfType<D>().OrderByDescending(x => x.GetComparableVersion()).FirstOrDefault();

        private IGTGenericProject Build(Pc prj)
        {
            try
            {
                return DoCreateOne(prj);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Project {0} could not be built", prj?.ProjectName);
                return null;
            }
        }
    }
}
