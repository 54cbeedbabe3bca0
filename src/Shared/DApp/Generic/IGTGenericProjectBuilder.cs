using System.Collections.Generic;

namespace Shared.DApp.Generic
{
    /// <summary>
    /// Generic way to create JalleMexs or GTSubprojects.
    /// </summary>
    public interface IGTGenericProjectBuilder
    {
        /// <summary>
        /// force asks for the projects to be built again even if a result already exists.
        /// </summary>
        IEnumerable<IGTGenericProject> Create(bool force);
        List<IGTGenericProject> DoCreate(bool force);
    }
}
