using Database.Model.Templates.System;
using NLog;
using Shared.DApp;
using Shared.DApp.Generic;

namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// A step of a project start. The app calls the four hooks of each task in its queue for
    /// validate, before start, start and after start; a task overrides only the ones it needs.
    /// </summary>
    public abstract class GTGenericTask<A, P, S, M, Lc> : IGTConfigTask<A, P, S, M, Lc>
        where A : class, IGTApp<P, S, M, Lc>
        where P : class, IJalleMexConfiguration
        where S : class, IGTHasStandardSystemEnvs
        where M : class, IGTViewModelHandler
        where Lc : class, IGTLicenseContext
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public virtual void OnValidate(IGTBasicProject<P, S, Lc> prj, A app)
        {
        }

        public virtual void OnBeforeDo(IGTBasicProject<P, S, Lc> prj, A app)
        {
        }

        public virtual void OnDo(IGTBasicProject<P, S, Lc> prj, A app)
        {
        }

        public virtual void OnAfterDo(IGTBasicProject<P, S, Lc> prj, A app)
        {
        }
    }
}
