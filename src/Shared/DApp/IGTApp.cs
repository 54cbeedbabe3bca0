/*
 * Extends the base app with four hooks, each taking the same IJalleMex project, plus an
 * AdditionalEnv dictionary of string keys and values. Its type parameters are contravariant
 * because they appear only as inputs.
 */
using System.Collections.Generic;
using Database.Model.Templates.System;
using Shared.DApp.Generic;

namespace Shared.DApp
{
    public interface IGTApp<in P, in S, in M, in Lc> : IGTBaseApp
        where P : class, IJalleMexConfiguration
        where S : class, IGTHasStandardSystemEnvs
        where M : class, IGTViewModelHandler
        where Lc : class, IGTLicenseContext
    {
        void OnAfterStart(IJalleMex<P, S, M, Lc> prj);
        void OnBeforeStart(IJalleMex<P, S, M, Lc> prj);
        void OnStart(IJalleMex<P, S, M, Lc> prj);
        void OnValidate(IJalleMex<P, S, M, Lc> prj);
        Dictionary<string, string> AdditionalEnv { get; }
    }
}
