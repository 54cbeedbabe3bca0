using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;

namespace Shared.DApp.Generic
{
    /// <summary>
    /// Simplest project without that must be handled by GTApp.
    /// </summary>
    /// <typeparam name="S"></typeparam>
    /// <typeparam name="Lc"></typeparam>
    public interface IGTBasicProject<out P, out S, out Lc> : IGTGenericProject
        where P : class, IJalleMexConfiguration
        where S : class, IGTHasStandardSystemEnvs
        where Lc : class, IGTLicenseContext
    {
        /// <summary>
        /// Out variance lets a project with derived types stand in where base types are expected.
        /// </summary>
        Lc LicenseContext { get; }
        P Prj { get; }
        S SysEnv { get; }
    }
}
