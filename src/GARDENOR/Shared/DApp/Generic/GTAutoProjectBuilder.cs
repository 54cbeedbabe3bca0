using System.Collections.Generic;
using GARDENOR.Shared.DApp.Generic.Builder;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.License;


namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// Base project builder for auto projects; creates projects only for users who may see auto projects.
    /// </summary>
    // ReSharper disable once IdentifierTypo
    // ReSharper disable once RedundantNameQualifier
    public abstract class GTAutoProjectBuilder<Lc, Pc> : GTAbstractProjectBuilder<Lc, Pc> 
        where Lc : GTAbstractLicenseContext where Pc : class, IJalleMexConfiguration
    {
        #region Constructors

        protected GTAutoProjectBuilder(Lc licContext) : base(licContext)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The projects argument is ignored. Without the right to see auto projects the result is
        /// an empty list.
        /// </summary>
        protected override List<IGTGenericProject> CreateAllProjects(List<Pc> projects)
        {
            return !GTGlobals.UserRights.CanSeeAutoProject ? new List<IGTGenericProject>() : DoCreateAutoProject();
        }

        protected override List<Pc> GetProjects()
        {
            // Auto projects have no stored configurations to load.
            return new List<Pc>(0);
        }

        /// <summary>
        /// The builder is active only for users who may see auto projects.
        /// </summary>
        protected override bool IsActive()
        {
            return GTGlobals.UserRights.CanSeeAutoProject;
        }

        protected abstract List<IGTGenericProject> DoCreateAutoProject();

        #endregion
    }
}
