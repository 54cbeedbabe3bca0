/*
 * Adds a view model handler M to the basic project's three types; all four type parameters are
 * covariant.
 */
using Database.Model.Templates.System;

namespace Shared.DApp.Generic
{
    public interface IJalleMex<out P, out S, out M, out Lc> : IGTBasicProject<P, S, Lc>
        where P : class, IJalleMexConfiguration
        where S : class, IGTHasStandardSystemEnvs
        where M : class, IGTViewModelHandler
        where Lc : class, IGTLicenseContext
    {
        M Model { get; }
    }
}
