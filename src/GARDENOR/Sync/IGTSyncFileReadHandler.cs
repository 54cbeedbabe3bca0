using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Shared.Sync;

namespace GARDENOR.Sync
{
    /// <summary>Defines methods list to read file system</summary>
    public interface IGTSyncFileReadHandler
    {
        /// <summary>Check for convenience file, which lock synchronization process</summary>
        /// <param name="source">Root directory to check for convenience file</param>
        /// <returns>Returns true if any barrier file exists</returns>
        bool CheckForLockFile(string source);

        /// <summary>Create thread for the folder analyzer, which create convenience files for the client</summary>
        /// <param name="directoryList">Complete list of directories to analyze</param>
        /// <param name="fileList">Output queue for the files to proceed</param>
        /// <param name="stop">Lambda to stop the thread</param>
        /// <param name="name">Name of the current analyzer thread</param>
        /// <returns>Returns thread object instance</returns>
        Thread CreateAnalyzerThread(IEnumerable<string> directoryList, ConcurrentQueue<GTFileInfo> fileList, Action stop, string name);

        /// <summary>Create thread for the folder analyzer</summary>
        /// <param name="source">Is either central root directory or client root directory</param>
        /// <param name="directories">Output queue for the directories to proceed</param>
        /// <param name="listToWatch"> List with folder addresses to watch on for the server</param>
        /// <param name="excludeList">List of directories to exclude</param>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="stop">Lambda to stop the thread</param>
        /// <returns>Thread object instance</returns>
        Thread CreateServerThread(string name, List<string> listToWatch, string source, ConcurrentQueue<string> directories, IEnumerable<string> excludeList, Action stop);

        /// <summary>Create and return a list with all sub folder</summary>
        /// <param name="name">Name of the current synchroniation thread</param>
        /// <param name="path">Root folder to watch for</param>
        /// <param name="excludedDirectories">List of excluded directories</param>
        /// <param name="unknownFolder">Select unknown folder</param>
        /// <returns>List of all sub folders</returns>
        IEnumerable<string> GetDirsToWatch(string name, string path, List<string> excludedDirectories, bool unknownFolder);

        /// <summary>Get file stream object</summary>
        /// <param name="path">Complete path to file</param>
        /// <returns>Returns the file stream</returns>
        FileStream GetFileStream(string path);

        /// <summary>Check if fullpath is directory</summary>
        /// <param name="fullPath">Path to check</param>
        /// <returns>True if exists, false if not</returns>
        bool IsDirectory(string fullPath);

        /// <summary>Make path relative</summary>
        /// <param name="directories">List of directories to convert</param>
        /// <param name="rootPath">The root path as starting point</param>
        /// <returns>List of file paths converted</returns>
        IEnumerable<string> MakeFilesRelative(IEnumerable<GTFileInfo> directories, string rootPath);

        /// <summary>Make path relative</summary>
        /// <param name="directories">List of directories to convert</param>
        /// <param name="rootPath">The root path as starting point</param>
        /// <returns>List of paths converted</returns>
        List<string> MakeRelative(IEnumerable<string> directories, string rootPath);

        /// <summary>Scan all directories</summary>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="dirsToWatch">The dirs to watch for</param>
        /// <param name="directories">Output queue for the directories to proceed</param>
        /// <param name="stop">Lambda to stop the thread</param>
        void ScanFoldersRecursive(string name, IEnumerable<string> dirsToWatch, ConcurrentQueue<string> directories, Action stop);

        /// <summary>Search all folders for given path</summary>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="path">The given path</param>
        /// <param name="directories">Output queue for the directories to proceed</param>
        void SearchExplicitFolder(string name, string path, ConcurrentQueue<string> directories);

        /// <summary>Scan explicit directories recursive</summary>
        /// <param name="name">Name of the current synchronization thread</param>
        /// <param name="path">The dirs to watch for</param>
        /// <param name="directories">Output queue for the directories to proceed</param>
        void SearchExplicitFolderRecursive(string name, string path, ConcurrentQueue<string> directories);
    }
}
