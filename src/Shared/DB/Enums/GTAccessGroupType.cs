namespace Shared.DB.Enums
{
    /// <summary>
    ///     Constraint types of access groups.
    ///     The standard group must always reference a project rights group.
    ///     A project rights group can reference multiple roles and configurations.
    ///     Fyi. the unit group must reference other usergroups too.
    /// </summary>
    public enum GTAccessGroupType
    {
        /// <summary>
        ///     This is the main standard group that can be added to the object store.
        /// </summary>
        Standard = -1,

        /// <summary>
        ///     Assigns an image, a name, floating licenses to a computer.
        /// </summary>
        Computergroup = 0,

        /// <summary>
        ///     Assigns an image, a name, floating licenses to a user.
        /// </summary>
        Usergroup = 1,

        /// <summary>
        ///     Assigns an user or a computer to a user or a computer group.
        /// </summary>
        UserRights = 2,

        /// <summary>
        ///     Assigns a project or a project role to an user or a computer.
        /// </summary>
        ProjectRights = 3,

        /// <summary>
        ///     Assigns a unit to an user or a computer.
        /// </summary>
        Unit = 4,


        /// <summary>
        ///     Assigns a project role.
        /// </summary>
        Role = 5,

        /// <summary>
        ///     Assigns a project.
        /// </summary>
        Project = 6
    }
}
