using Shared.Enums.Attributes;

namespace Shared.DB.Enums
{
    /// <summary>
    /// Describes the scope of configuration.
    /// 
    /// </summary>
    public enum GTConfigType
    {
        /// <summary>
        /// Enables the node to be usable for computers.
        /// </summary>
        [GTDisplayName("Group_Type_Computer")]
        [GTDefaultSortPos(3)]
        Computer,

        /// <summary>
        /// Enables the node to be usable for users.
        /// </summary>
        [GTDisplayName("Group_Type_User")]
        [GTDefaultSortPos(4)]
        User,

        /// <summary>
        /// Enables the node to be usable for both, computer and users.
        /// </summary>
        [GTDisplayName("Group_Type_Standard")]
        [GTDefaultSortPos(1)]

        Global,

        /// <summary>
        /// Set internal by the creating process.
        /// </summary>
        Create,

        /// <summary>
        /// Default sort order is Global 1, Unit 2, Computer 3, User 4, which differs from the order
        /// of declaration.
        /// </summary>
        [GTDisplayName("Group_Type_Unit")]
        [GTDefaultSortPos(2)]
        Unit
    }
}
