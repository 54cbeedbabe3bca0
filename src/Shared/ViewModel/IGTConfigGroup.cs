using Shared.DB.Enums;

namespace Shared.ViewModel
{
    /// <summary>
    /// Defines the contract for a configuration group, supporting grouping and icon management based on
    /// grouping type.
    /// </summary>
    public interface IGTConfigGroup
    {
        /// <inheritdoc cref="GTAccessGroupType"/>
        GTAccessGroupType AccessGroupType { get; }

        /// <inheritdoc cref="GTConfigType"/>
        GTConfigType ConfigType { get; }

        /// <summary>
        /// This is read-only, so it can only be set by the implementing class.
        /// </summary>
        long Id { get; }

        /// <summary>
        /// This is typed as object so that an implementation can store any value the view can
        /// display as an icon.
        /// </summary>
        object Icon { get; set; }

        /// <summary>
        /// Implementations decide what locking a group prevents.
        /// </summary>
        bool Locked { get; set; }

        /// <summary>
        /// Gets or sets the group name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// This is read-only, like Id.
        /// </summary>
        long SystemEnvId { get; }

        /// <summary>
        /// Sets the grouping type of the group.
        /// </summary>
        void SetGroupingType(string groupType, string folderName);
    }
}
