using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core;
using NLog;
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
