using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NLog;
using Shared.Sync;
using Shared.Util;

namespace GARDENOR.Sync
{
    /// <summary>
    /// Reads the sync server's side straight from the file system (a share or any folder): finds
    /// the folders and files to sync and opens files for copying. Folders are handed on as full
    /// paths; a handler that calls stop has failed to read something, so the caller must not act
    /// on what it found.
    /// </summary>
    public class GTSyncFileReadHandler : IGTSyncFileReadHandler
    {
        /// <summary>
        /// A file of this name in the root of the source turns the synchronisation off.
        /// </summary>
        public const string LockFileName = "gardenor_sync.lock";

        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool CheckForLockFile(string source)
        {
            var locked = !string.IsNullOrEmpty(source) && File.Exists(Path.Combine(source, LockFileName));
            if (locked)
                Logger.Debug("Lock file {0} found in {1}, synchronization is locked", LockFileName, source);
            return locked;
        }

        /// <summary>
        /// The thread (not started) puts every file lying directly in one of the directories into
        /// fileList.
        /// </summary>
        public Thread CreateAnalyzerThread(IEnumerable<string> directoryList, ConcurrentQueue<GTFileInfo> fileList, Action stop, string name)
        {
            var directories = directoryList.ToList();
            return new Thread(() =>
            {
                try
                {
                    foreach (var directory in directories)
                        foreach (var file in Directory.EnumerateFiles(directory))
                            fileList.Enqueue(new GTFileInfo(new FileInfo(file)));
                }
                catch (Exception e)
                {
                    Logger.Error(e, "{0}: reading the files failed", name);
                    stop();
                }
            }) { Name = name, IsBackground = true };
        }

        /// <summary>
        /// The thread (not started) puts each folder of listToWatch (relative to source) and all
        /// its sub folders into directories, leaving out the excluded ones (relative to source).
        /// </summary>
        public Thread CreateServerThread(string name, List<string> listToWatch, string source, ConcurrentQueue<string> directories, IEnumerable<string> excludeList, Action stop)
        {
            return CreateFolderThread(name, listToWatch, source, directories.Enqueue, excludeList, stop);
        }

        /// <summary>
        /// The direct sub folders of path: with unknownFolder those that are not in
        /// excludedDirectories (folder names), otherwise only those that are.
        /// </summary>
        public IEnumerable<string> GetDirsToWatch(string name, string path, List<string> excludedDirectories, bool unknownFolder)
        {
            if (!path.DirectoryExists())
            {
                Logger.Debug("{0}: folder {1} does not exist", name, path);
                return new List<string>();
            }

            var excluded = excludedDirectories ?? new List<string>();
            return Directory.EnumerateDirectories(path)
                            .Where(dir => excluded.Contains(Path.GetFileName(dir), StringComparer.OrdinalIgnoreCase) != unknownFolder)
                            .ToList();
        }

        public FileStream GetFileStream(string path)
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        public bool IsDirectory(string fullPath)
        {
            return fullPath.DirectoryExists();
        }

        public IEnumerable<string> MakeFilesRelative(IEnumerable<GTFileInfo> directories, string rootPath)
        {
            return MakeRelative(directories.Select(file => file.FullName), rootPath);
        }

        /// <summary>
        /// Each path relative to rootPath ("" for the root itself); a path outside rootPath stays
        /// as it is.
        /// </summary>
        public List<string> MakeRelative(IEnumerable<string> directories, string rootPath)
        {
            var root = Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return directories.Select(path =>
            {
                var full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                if (full.Equals(root, StringComparison.OrdinalIgnoreCase))
                    return string.Empty;
                return full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
                    ? full.Substring(root.Length + 1)
                    : path;
            }).ToList();
        }

        /// <summary>
        /// Each folder of dirsToWatch and all its sub folders.
        /// </summary>
        public void ScanFoldersRecursive(string name, IEnumerable<string> dirsToWatch, ConcurrentQueue<string> directories, Action stop)
        {
            ScanFolders(name, dirsToWatch, directories.Enqueue, stop);
        }

        /// <summary>
        /// Only the folder itself, if it exists.
        /// </summary>
        public void SearchExplicitFolder(string name, string path, ConcurrentQueue<string> directories)
        {
            foreach (var dir in FindExplicitFolder(name, path, false))
                directories.Enqueue(dir);
        }

        /// <summary>
        /// The folder and all its sub folders, if it exists.
        /// </summary>
        public void SearchExplicitFolderRecursive(string name, string path, ConcurrentQueue<string> directories)
        {
            foreach (var dir in FindExplicitFolder(name, path, true))
                directories.Enqueue(dir);
        }

        protected static List<string> FindExplicitFolder(string name, string path, bool recursive)
        {
            if (!path.DirectoryExists())
            {
                Logger.Debug("{0}: folder {1} does not exist", name, path);
                return new List<string>();
            }

            return recursive ? WithSubFolders(path).ToList() : new List<string> { path };
        }

        protected static Thread CreateFolderThread(string name, List<string> listToWatch, string source, Action<string> add, IEnumerable<string> excludeList, Action stop)
        {
            var excluded = (excludeList ?? Enumerable.Empty<string>())
                           .Select(dir => dir.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar).Trim(Path.DirectorySeparatorChar))
                           .ToList();
            return new Thread(() =>
            {
                try
                {
                    foreach (var folder in listToWatch.Select(dir => Path.Combine(source, dir)).Where(dir => dir.DirectoryExists()))
                        foreach (var dir in WithSubFolders(folder).Where(dir => !IsExcluded(dir, source, excluded)))
                            add(dir);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "{0}: searching the folders in {1} failed", name, source);
                    stop();
                }
            }) { Name = name, IsBackground = true };
        }

        protected static void ScanFolders(string name, IEnumerable<string> dirsToWatch, Action<string> add, Action stop)
        {
            try
            {
                foreach (var dir in dirsToWatch.Where(dir => dir.DirectoryExists()).SelectMany(WithSubFolders))
                    add(dir);
            }
            catch (Exception e)
            {
                Logger.Error(e, "{0}: scanning the folders failed", name);
                stop();
            }
        }

        private static IEnumerable<string> WithSubFolders(string path)
        {
            return new[] { path }.Concat(Directory.EnumerateDirectories(path, "*", SearchOption.AllDirectories));
        }

        private static bool IsExcluded(string dir, string root, List<string> excluded)
        {
            if (excluded.Count == 0)
                return false;
            var relative = Path.GetFullPath(dir).Substring(Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar).Length)
                               .Trim(Path.DirectorySeparatorChar);
            return excluded.Any(ex => relative.Equals(ex, StringComparison.OrdinalIgnoreCase) ||
                                      relative.StartsWith(ex + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));
        }
    }
}
