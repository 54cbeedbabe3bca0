using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Shared.Util;

namespace GARDENOR.Sync
{
    /// <summary>
    /// The client's side of the synchronisation in the local file system: reads it like the
    /// server's side and creates and deletes folders and files in it. Paths handed in are relative
    /// to the destination root.
    /// </summary>
    public class GTSyncFileWriteHandler : GTSyncFileReadHandler, IGTSyncFileWriteHandler
    {
        /// <summary>
        /// The thread (not started) puts each folder of listToWatch (relative to source) and all
        /// its sub folders into directories, leaving out the excluded ones.
        /// </summary>
        public Thread CreateClientThread(string name, List<string> listToWatch, string source, List<string> directories, IEnumerable<string> excludeList, Action stop)
        {
            return CreateFolderThread(name, listToWatch, source, directories.Add, excludeList, stop);
        }

        /// <summary>
        /// Deletes each folder (relative to destination) with its content and takes it and its
        /// sub folders out of directories (relative paths).
        /// </summary>
        public void DeleteDirectories(IEnumerable<string> differenceQuery, Action stop, List<string> directories, string destination)
        {
            foreach (var dir in differenceQuery.OrderByDescending(dir => dir.Length).ToList())
            {
                var fullPath = Path.Combine(destination, dir);
                try
                {
                    if (fullPath.DirectoryExists())
                    {
                        Directory.Delete(fullPath, true);
                        Logger.Info("Deleted folder {0}", fullPath);
                    }

                    directories.RemoveAll(d => d.Equals(dir, StringComparison.OrdinalIgnoreCase) ||
                                               d.StartsWith(dir + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Could not delete folder {0}", fullPath);
                }
            }
        }

        /// <summary>
        /// Deletes each file (relative path) in destination that does not exist in source; an
        /// error that ends the deletion calls stop.
        /// </summary>
        public void DeleteFilesNotExistsOnServerDir(string name, string destination, string source, List<string> differenceQuery, Action stop)
        {
            try
            {
                foreach (var file in differenceQuery.Where(file => !File.Exists(Path.Combine(source, file))))
                {
                    var fullPath = Path.Combine(destination, file);
                    if (File.Exists(fullPath) && GTFileUtil.Delete(fullPath, true, false))
                        Logger.Info("{0}: deleted {1}", name, fullPath);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "{0}: deleting the files in {1} failed", name, destination);
                stop();
            }
        }

        public void ScanFoldersRecursive(string name, IEnumerable<string> dirsToWatch, List<string> directories, Action stop)
        {
            ScanFolders(name, dirsToWatch, directories.Add, stop);
        }

        public List<string> SearchExplicitFolder(string name, string path)
        {
            return FindExplicitFolder(name, path, false);
        }

        public List<string> SearchExplicitFolderRecursive(string name, string path)
        {
            return FindExplicitFolder(name, path, true);
        }

        public void TryCreateDirectory(string destination, string dir)
        {
            var fullPath = Path.Combine(destination, dir);
            try
            {
                if (!fullPath.DirectoryExists())
                    Directory.CreateDirectory(fullPath);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Could not create folder {0}", fullPath);
            }
        }
    }
}
