/*
 * A configuration task with four hooks, each given a basic project and the app A. A must be an
 * IGTApp over the same P, S, M and Lc, which ties the task and app types together.
 */
using Database.Model.Templates.System;
using Shared.DApp.Generic;

namespace Shared.DApp
{
    public interface IGTConfigTask<in A, in P, in S, in M, in Lc> where P : class, IJalleMexConfiguration where A:class, IGTApp<P, S, M, Lc> where S : class, IGTHasStandardSystemEnvs where M : class, IGTViewModelHandler where Lc : class, IGTLicenseContext
    {
        void OnAfterDo(IGTBasicProject<P, S, Lc> prj, A app);
        void OnBeforeDo(IGTBasicProject<P, S, Lc> prj, A app);
        void OnDo(IGTBasicProject<P, S, Lc> prj, A app);
        void OnValidate(IGTBasicProject<P, S, Lc> prj, A app);

    }
}
