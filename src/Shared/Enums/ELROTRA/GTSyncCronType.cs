using Shared.Enums.Attributes;

namespace Shared.Enums.ELROTRA
{
    /// <summary>
    /// Represents the type of synchronization schedule configuration.
    /// </summary>
    public enum GTSyncCronType
    {
        /// <summary>
        /// Represents the Interval option in the GT synchronization interval type selection.
        /// </summary>
        [GTDisplayName("Interval")]
        Interval,

        /// <summary>
        /// Represents the Daily option in the synchronization interval type selection.
        /// </summary>
        [GTDisplayName("Daily")]
        Daily,

        /// <summary>
        /// Represents the start hour interval in the GT synchronization interval type selection.
        /// </summary>
        [GTDisplayName("GivenTime")]
        GivenTime,

        /// <summary>
        /// Represents the Cron option in the GT synchronization interval type enumeration.
        /// </summary>
        [GTDisplayName("Cron")]
        Cron,

        /// <summary>
        /// Represents the inherit option in the GT synchronization interval type selection.
        /// </summary>
        [GTDisplayName("")]
        Inherit,
    }
}
