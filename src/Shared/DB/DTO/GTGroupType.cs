namespace Shared.DB.DTO
{
    /// <summary>
    ///     Defines where a node is displayed.
    /// </summary>
    public enum GTGroupType
    {
        /// <summary>
        /// -1 means no placement; AllUsers and AllComputer are grouping nodes, not real groups.
        /// </summary>
        None = -1,

        /// <summary>
        ///     This node fits into the group of all users node.
        ///     No real group!
        /// </summary>
        AllUsers = 0,

        /// <summary>
        ///     This node fits into the group of all computer node.
        ///     No real group!
        /// </summary>
        AllComputer = 1,

        /// <summary>
        ///     This node is a real user.
        /// </summary>
        User = 2,

        /// <summary>
        ///     This node is a real computer.
        /// </summary>
        Computer = 3,

        /// <summary>
        ///     Data come from a ldap database.
        /// </summary>
        Ldap = 4,

        /// <summary>
        ///     Data are part of a project group.
        /// </summary>
        Project = 5,

        /// <summary>
        ///     Unit
        /// </summary>
        Unit = 6,

        /// <summary>
        ///     This node is used to describe an authorization group.
        /// </summary>
        AuthorizationGroup = 7,

        /// <summary>
        ///     Intended for Creo PSF keys.
        /// </summary>
        CreoPsfKey = 8,

        /// <summary>
        /// Explicit values 9 to 12 keep stored numbers stable; add new entries after the last.
        /// </summary>
        CreoLicServer = 9,

        SyncServer = 10,

        ProjectGrouping = 11,

        ProjectAutoGrouping = 12
    }
}
