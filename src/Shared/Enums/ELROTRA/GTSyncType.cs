using Shared.Enums.Attributes;

namespace Shared.Enums.ELROTRA
{
    /// <summary>
    /// Represents the type of synchronization method for a project.
    /// </summary>
    /// <remarks>Use this enumeration to specify how synchronization should be performed for a project. The
    /// available options allow for different approaches to synchronization, depending on the requirements of the system
    /// or workflow. Each value corresponds to a distinct method, which may have different implications for performance
    /// and reliability.</remarks>
    public enum GTSyncType
    {
        /// <summary>
        /// Represents the file sync type in the GT synchronization framework.
        /// </summary>
        /// <remarks>This member denotes a synchronization operation that involves file-based sync. To
        /// display a localized sync type name in the user interface, use the <see
        /// cref="Shared.Enums.Attributes.GTDisplayNameAttribute"/> attribute, which specifies the key
        /// "Sync_Type_File_System".</remarks>
        [GTDisplayName("Sync_Type_File_System")]
        FileSystem,

        /// <summary>
        /// Represents the file sync type for identifying synchronization operations that involve files.
        /// </summary>
        /// <remarks>Use this field to specify file-based synchronization in synchronization-related APIs.
        /// To display the sync operation to users, use the <see cref="Shared.Enums.Attributes.GTDisplayNameAttribute"/>
        /// with the key "Sync_Type_File_Service".</remarks>
        [GTDisplayName("Sync_Type_File_Service")]
        FileListGenerator,
    }
}
