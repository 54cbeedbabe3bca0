namespace Shared.Sync
{
    /// <summary>
    /// Specifies the type of synchronization item, indicating whether the item represents a folder or a file.
    /// </summary>
    /// <remarks>Use this enumeration to distinguish between folders and files when performing
    /// synchronization operations. This can be useful for tasks such as filtering, processing, or displaying
    /// different types of synchronized items in user interfaces or logs.</remarks>
    public enum GTSyncItemType
    {
        /// <summary>
        /// Represents a collection of files or subfolders within a hierarchical file system.
        /// </summary>
        Folder,

        /// <summary>
        /// Represents a file item, typically used in synchronization operations.
        /// </summary>
        File,
    }
}
