using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using NLog;
using Shared.AppStatus;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Sync;
using Shared.Util;

namespace GARDENOR.Sync
{
    /// <summary>
    /// Does the work of one syncher: collects the folders and files of the server side (source)
    /// and the client side (destination), works out what differs (size and time, on request also
    /// the checksum) and then makes the client match the server: copies new and changed files,
    /// creates missing folders and deletes what is no longer on the server. Every file access goes
    /// through the handlers, Sh for the server and Th for the client. Nothing is changed when a
    /// handler has signalled a failure while reading.
    /// </summary>
    public class GTSyncWorker<Sh, Th> where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static readonly StringComparer PathComparer = Path.DirectorySeparatorChar == '\\'
            ? StringComparer.OrdinalIgnoreCase
            : StringComparer.Ordinal;

        private readonly string _name;
        private readonly Action _stop;
        private readonly GTFileSyncer _syncher;
        private readonly string _rootSource;

        private readonly ConcurrentQueue<string> _serverDirs = new ConcurrentQueue<string>();
        private readonly List<string> _clientDirs = new List<string>();
        private readonly ConcurrentQueue<GTFileInfo> _serverFiles = new ConcurrentQueue<GTFileInfo>();
        private readonly ConcurrentQueue<GTFileInfo> _clientFiles = new ConcurrentQueue<GTFileInfo>();

        // Relative paths, filled by GetFiles and GetDifferences.
        private List<string> _serverDirsRelative = new List<string>();
        private List<string> _clientDirsRelative = new List<string>();
        private Dictionary<string, GTFileInfo> _filesToCopy;
        private List<KeyValuePair<string, GTFileInfo>> _unchangedFiles;
        private List<string> _filesToDelete;
        private List<string> _dirsToCreate;
        private List<string> _dirsToDelete;

        private volatile bool _failed;

        public GTSyncWorker(string name, Action stop, GTFileSyncer syncher, string source, string destination)
        {
            _name = name;
            _stop = stop;
            _syncher = syncher;
            _rootSource = source;
            SourceFileHandler = new GTSourceHandler(source);
            DestinationFileHandler = new GTDestinationHandler(destination);
        }

        /// <summary>
        /// The server side; the synchers narrow Source to the folder they sync.
        /// </summary>
        public GTSourceHandler SourceFileHandler { get; }

        /// <summary>
        /// The client side; the synchers narrow Destination to the folder they sync.
        /// </summary>
        public GTDestinationHandler DestinationFileHandler { get; }

        /// <summary>
        /// True when the lock file lies in the root of the source, i.e. the sync must not run.
        /// </summary>
        public bool CheckForLockFile()
        {
            return SourceFileHandler.Handler.CheckForLockFile(_rootSource);
        }

        /// <summary>
        /// Collects the files of the folders found so far on both sides. Without rootFolderIncluded
        /// the files lying directly in the roots are left out; with checkForNoSubDirs the syncher
        /// is stopped when no folder was found on the server.
        /// </summary>
        public void GetFiles(bool rootFolderIncluded = false, bool checkForNoSubDirs = false)
        {
            var source = SourceFileHandler.Source;
            var destination = DestinationFileHandler.Destination;
            _serverDirsRelative = Relative(SourceFileHandler.Handler.MakeRelative(_serverDirs, source), rootFolderIncluded);
            _clientDirsRelative = Relative(DestinationFileHandler.Handler.MakeRelative(_clientDirs, destination), rootFolderIncluded);

            if (checkForNoSubDirs && _serverDirsRelative.Count == 0)
            {
                Logger.Info("{0}: no folders to handle on server {1}", _name, source);
                _stop();
                return;
            }

            var server = SourceFileHandler.Handler.CreateAnalyzerThread(_serverDirsRelative.Select(dir => Path.Combine(source, dir)),
                _serverFiles, Fail, _name + " server files");
            var client = DestinationFileHandler.Handler.CreateAnalyzerThread(_clientDirsRelative.Select(dir => Path.Combine(destination, dir)),
                _clientFiles, Fail, _name + " client files");
            server.Start();
            client.Start();
            server.Join();
            client.Join();
            Logger.Debug("{0}: {1} folders / {2} files on server, {3} folders / {4} files on client", _name,
                _serverDirsRelative.Count, _serverFiles.Count, _clientDirsRelative.Count, _clientFiles.Count);
        }

        /// <summary>
        /// Compares the files and folders collected by GetFiles.
        /// </summary>
        public void GetDifferences()
        {
            if (_failed)
            {
                Logger.Warn("{0}: reading the folders failed, nothing is synchronized", _name);
                return;
            }

            var server = ByRelativePath(SourceFileHandler.Handler, _serverFiles, SourceFileHandler.Source);
            var client = ByRelativePath(DestinationFileHandler.Handler, _clientFiles, DestinationFileHandler.Destination);

            _filesToCopy = new Dictionary<string, GTFileInfo>(PathComparer);
            _unchangedFiles = new List<KeyValuePair<string, GTFileInfo>>();
            foreach (var file in server)
            {
                if (client.TryGetValue(file.Key, out var clientFile) && !IsDifferent(file.Value, clientFile))
                    _unchangedFiles.Add(file);
                else
                    _filesToCopy[file.Key] = file.Value;
            }

            var serverDirs = new HashSet<string>(_serverDirsRelative.Where(dir => dir.Length > 0), PathComparer);
            var clientDirs = new HashSet<string>(_clientDirsRelative.Where(dir => dir.Length > 0), PathComparer);
            _dirsToCreate = serverDirs.Where(dir => !clientDirs.Contains(dir)).ToList();
            _dirsToDelete = clientDirs.Where(dir => !serverDirs.Contains(dir)).ToList();
            var deletedDirs = new HashSet<string>(_dirsToDelete, PathComparer);
            // Files in a folder that is deleted go with it.
            _filesToDelete = client.Keys.Where(file => !server.ContainsKey(file) &&
                                                       !deletedDirs.Contains(Path.GetDirectoryName(file) ?? string.Empty)).ToList();

            Logger.Info("{0}: {1} files to copy ({2}), {3} files and {4} folders to delete, {5} folders to create", _name,
                _filesToCopy.Count, _filesToCopy.Values.Sum(file => file.Length).GetSizeWithUnit(),
                _filesToDelete.Count, _dirsToDelete.Count, _dirsToCreate.Count);
        }

        /// <summary>
        /// Only the folder itself on both sides.
        /// </summary>
        public void SearchExplicitFolder(string name, string serverSoftwarePath, string clientSoftwarePath)
        {
            SourceFileHandler.Handler.SearchExplicitFolder(name, serverSoftwarePath, _serverDirs);
            _clientDirs.AddRange(DestinationFileHandler.Handler.SearchExplicitFolder(name, clientSoftwarePath));
        }

        /// <summary>
        /// The folder and all its sub folders on both sides.
        /// </summary>
        public void SearchExplicitFolderRecursive(string name, string pathInCadDepot, string pathInCadPool)
        {
            SourceFileHandler.Handler.SearchExplicitFolderRecursive(name, pathInCadDepot, _serverDirs);
            _clientDirs.AddRange(DestinationFileHandler.Handler.SearchExplicitFolderRecursive(name, pathInCadPool));
        }

        /// <summary>
        /// The sub folders of both roots chosen by GetDirsToWatch, each with all its sub folders.
        /// </summary>
        public void SearchFoldersRecursiveWithExcludeList(List<string> excludedDirectories, bool unknownFolder = true)
        {
            var server = SourceFileHandler.Handler;
            var client = DestinationFileHandler.Handler;
            server.ScanFoldersRecursive(_name, server.GetDirsToWatch(_name, SourceFileHandler.Source, excludedDirectories, unknownFolder), _serverDirs, Fail);
            client.ScanFoldersRecursive(_name, client.GetDirsToWatch(_name, DestinationFileHandler.Destination, excludedDirectories, unknownFolder), _clientDirs, Fail);
        }

        /// <summary>
        /// The given folders (relative to the roots) with all their sub folders, both sides at
        /// once.
        /// </summary>
        public void SearchGivenFolders(IEnumerable<string> list, List<string> excludeList = null)
        {
            var folders = list.ToList();
            var exclude = excludeList ?? new List<string>();
            var server = SourceFileHandler.Handler.CreateServerThread(_name + " server folders", folders, SourceFileHandler.Source, _serverDirs, exclude, Fail);
            var client = DestinationFileHandler.Handler.CreateClientThread(_name + " client folders", folders, DestinationFileHandler.Destination, _clientDirs, exclude, Fail);
            server.Start();
            client.Start();
            server.Join();
            client.Join();
        }

        /// <summary>
        /// Makes the client match the server as GetDifferences found. syncRunningFlag is added
        /// while there is something to do (the syncher removes it afterwards).
        /// </summary>
        public void DoWork(GTAppStates syncRunningFlag, Action stop, bool alwaysUseCheckSum)
        {
            if (_filesToCopy == null)
                return;

            if (alwaysUseCheckSum || (_syncher?.UseCheckSum ?? false))
                AddChangedByCheckSum();

            if (_filesToCopy.Count == 0 && _filesToDelete.Count == 0 && _dirsToDelete.Count == 0 && _dirsToCreate.Count == 0)
            {
                Logger.Info("{0}: up to date", _name);
                return;
            }

            // A folder missing on the server means it was removed there, unless the whole server
            // side is gone.
            if (!SourceFileHandler.Handler.IsDirectory(_rootSource))
            {
                Logger.Warn("{0}: server folder {1} is not reachable, nothing is synchronized", _name, _rootSource);
                stop();
                return;
            }

            GTMessenger.Send(new GTAddAppStatus(syncRunningFlag));
            var source = SourceFileHandler.Source;
            var destination = DestinationFileHandler.Destination;
            var client = DestinationFileHandler.Handler;

            Action stopWork = () =>
            {
                _failed = true;
                stop();
            };
            client.DeleteFilesNotExistsOnServerDir(_name, destination, source, _filesToDelete, stopWork);
            if (_failed)
                return;
            client.DeleteDirectories(_dirsToDelete, stopWork, _clientDirsRelative, destination);
            foreach (var dir in _dirsToCreate)
                client.TryCreateDirectory(destination, dir);

            var failed = 0;
            foreach (var file in _filesToCopy)
            {
                try
                {
                    Copy(file.Key, file.Value);
                }
                catch (Exception e)
                {
                    failed++;
                    Logger.Error(e, "{0}: could not copy {1}", _name, file.Key);
                }
            }

            Logger.Info("{0}: {1} files copied, {2} failed", _name, _filesToCopy.Count - failed, failed);
        }

        private void Copy(string relativePath, GTFileInfo serverFile)
        {
            var target = Path.Combine(DestinationFileHandler.Destination, relativePath);
            DestinationFileHandler.Handler.TryCreateDirectory(DestinationFileHandler.Destination, Path.GetDirectoryName(relativePath) ?? string.Empty);
            Logger.Debug("{0}: copy {1} ({2})", _name, relativePath, serverFile.Length.GetSizeWithUnit());
            GTFileUtil.Copy(SourceFileHandler.Handler.GetFileStream(Path.Combine(SourceFileHandler.Source, relativePath)), target);
            // GTFileUtil.Copy does not report every failure, so the result is checked before the
            // server's time is given to it (which marks it as in sync).
            if (!File.Exists(target) || new FileInfo(target).Length != serverFile.Length)
                throw new IOException("Copy of " + relativePath + " is incomplete");
            File.SetLastWriteTimeUtc(target, serverFile.LastWriteTimeUtc);
        }

        /// <summary>
        /// Files equal by size and time that differ in content are copied too.
        /// </summary>
        private void AddChangedByCheckSum()
        {
            foreach (var file in _unchangedFiles)
            {
                try
                {
                    if (!CheckSum(SourceFileHandler.Handler, Path.Combine(SourceFileHandler.Source, file.Key))
                            .SequenceEqual(CheckSum(DestinationFileHandler.Handler, Path.Combine(DestinationFileHandler.Destination, file.Key))))
                        _filesToCopy[file.Key] = file.Value;
                }
                catch (Exception e)
                {
                    Logger.Error(e, "{0}: could not compare the checksum of {1}", _name, file.Key);
                }
            }
        }

        private static byte[] CheckSum(IGTSyncFileReadHandler handler, string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = handler.GetFileStream(path))
            {
                return md5.ComputeHash(stream);
            }
        }

        /// <summary>
        /// The same rule as GTFileUtil.IsDifferent: another length or more than a second apart.
        /// </summary>
        private static bool IsDifferent(GTFileInfo serverFile, GTFileInfo clientFile)
        {
            return serverFile.Length != clientFile.Length ||
                   Math.Abs((clientFile.LastWriteTimeUtc - serverFile.LastWriteTimeUtc).TotalSeconds) > 1.0;
        }

        private static Dictionary<string, GTFileInfo> ByRelativePath(IGTSyncFileReadHandler handler, IEnumerable<GTFileInfo> files, string root)
        {
            var list = files.ToList();
            var result = new Dictionary<string, GTFileInfo>(PathComparer);
            var relative = handler.MakeFilesRelative(list, root).ToList();
            for (var i = 0; i < list.Count; i++)
                result[relative[i]] = list[i];
            return result;
        }

        /// <summary>
        /// Distinct relative folders inside the root; the root itself ("") only when asked.
        /// </summary>
        private static List<string> Relative(IEnumerable<string> relativeDirs, bool rootFolderIncluded)
        {
            return relativeDirs.Where(dir => !Path.IsPathRooted(dir) && (rootFolderIncluded || dir.Length > 0))
                               .Distinct(PathComparer)
                               .ToList();
        }

        private void Fail()
        {
            _failed = true;
        }

        /// <summary>
        /// The server's handler and the folder the syncher reads from.
        /// </summary>
        public class GTSourceHandler
        {
            internal GTSourceHandler(string source)
            {
                Handler = (Sh)Activator.CreateInstance(typeof(Sh));
                Source = source;
            }

            public Sh Handler { get; }

            public string Source { get; set; }
        }

        /// <summary>
        /// The client's handler and the folder the syncher writes to.
        /// </summary>
        public class GTDestinationHandler
        {
            internal GTDestinationHandler(string destination)
            {
                Handler = (Th)Activator.CreateInstance(typeof(Th));
                Destination = destination;
            }

            public Th Handler { get; }

            public string Destination { get; set; }
        }
    }
}
