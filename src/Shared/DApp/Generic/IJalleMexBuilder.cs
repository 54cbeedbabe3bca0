namespace Shared.DApp.Generic
{
    /// <summary>
    /// Builds from an configuration DTO an GenericProject, this can be from an JalleMex either from a DApp.
    /// </summary>
    public interface IJalleMexBuilder<in C> : IGTGenericProjectBuilder where C: IJalleMexConfiguration
    {
        /// <summary>
        /// Builds one generic project from a configuration DTO.
        /// </summary>
        IGTGenericProject CreateOne(C prj);
        IGTGenericProject DoCreateOne(C prj);
    }
}
