using Database.Model.Templates.System.Dto;
using Shared.DB.Enums;

namespace Shared.DB.Model
{
    /// <summary>
    /// A library entry that belongs to a system environment or a project template, chosen by
    /// UsageType. OriginalId links copies across libraries.
    /// </summary>
    public interface IGTInvLibEntity
    {
        long Id { get; set; }

        /// <summary>
        ///    Every item can be found in all libs originally if an original id is set.
        /// </summary>
        long? OriginalId { get; set; }

        /// <summary>
        /// Usage of the id depends on GTUsageType.
        /// EX: GTUsageType.SysEnv = the SysEnvId, GTUsageType.Project = the ProjectTemplateId
        /// </summary>
        long UsageId { get; set; }

        /// <summary>
        /// Defines which items id should be used for identification beside this id.
        /// </summary>
        GTUsageType UsageType { get; set; }

        /// <summary>
        /// Copies property values from the DTO onto this entity.
        /// </summary>
        void SetProps(IGTInvLibDto dto);
    }
}
