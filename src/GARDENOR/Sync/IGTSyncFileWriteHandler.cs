using System;
using System.Collections.Generic;
using System.Threading;

namespace GARDENOR.Sync
{
    /// <inheritdoc/>
    /// <summary>
    ///     Defines methods list handle synchronization process
    /// </summary>
    public interface IGTSyncFileWriteHandler : IGTSyncFileReadHandler
    {
        /// <summary>Create thread for the folder analyzer on the client side</summary>
        /// <param name="source">Is either central root directory or client root directory</param>
        /// <param name="directories">Output list for the directories to proceed</param>
        /// <param name="listToWatch">List with folders to watch for the server</param>
        /// <param name="excludeList">List of directories to exclude</param>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="stop">Lambda to stop the thread</param>
        /// <returns>Thread object instance</returns>
        Thread CreateClientThread(string name, List<string> listToWatch, string source, List<string> directories, IEnumerable<string> excludeList, Action stop);

        /// <summary>Delete directories</summary>
        /// <param name="differenceQuery">Directories to delete</param>
        /// <param name="stop">Lambda to stop the thread</param>
        /// <param name="directories">Output list for the directories to proceed</param>
        /// <param name="destination">Is either central root directory or client root directory</param>
        void DeleteDirectories(IEnumerable<string> differenceQuery, Action stop, List<string> directories, string destination);

        /// <summary>Delete all files and folders, which not exist on server</summary>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="destination">The directory for input</param>
        /// <param name="source">The directory for output</param>
        /// <param name="differenceQuery">List of strings, which are differentiable</param>
        /// <param name="stop">Lambda to stop the thread</param>
        void DeleteFilesNotExistsOnServerDir(string name, string destination, string source, List<string> differenceQuery, Action stop);

        /// <summary>Scan all directories</summary>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="dirsToWatch">The dirs to watch for</param>
        /// <param name="directories">Output list for the directories to proceed</param>
        /// <param name="stop">Lambda to stop the thread</param>
        void ScanFoldersRecursive(string name, IEnumerable<string> dirsToWatch, List<string> directories, Action stop);

        /// <summary>Search all folders of given path</summary>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="path">The dirs to watch for</param>
        List<string> SearchExplicitFolder(string name, string path);

        /// <summary>Scan explicit directories recursive</summary>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="path">The dirs to watch for</param>
        List<string> SearchExplicitFolderRecursive(string name, string path);

        /// <summary>Create directories if not exist</summary>
        /// <param name="destination">Output directory to create the folders</param>
        /// <param name="dir">Directory to create if not exist</param>
        void TryCreateDirectory(string destination, string dir);
    }
}
