/*
 * File and folder helpers: copies that stage through a .~tmp file beside the destination, deletes
 * that rename to .moved first, existence checks that turn errors or timeouts into false, and
 * write-permission checks that read ACLs for the current Windows identity. HasWriteAccessToFile
 * falls back to the folder check for a missing file, and the folder check climbs to the first
 * existing ancestor; both share IterateAccessRules and report through LogMessage, either to NLog
 * or to a caller's bag. Other helpers compare files, normalise paths and read text while other
 * processes keep the file open.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Shared.Extensions;

namespace Shared.Util
{
    public static class GTFileUtil
    {
        /// <summary>
        /// Milliseconds NetworkDirectoryExists waits before treating a directory as absent.
        /// </summary>
        public static int Timeout { get; set; } = 1000;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Captured once at type initialisation, so the ACL checks use the identity current at that
        /// moment.
        /// </summary>
        private static readonly WindowsIdentity Identity = WindowsIdentity.GetCurrent();

        /// <summary>
        /// Rejects drive roots (no parent), any path beginning with the Windows folder such as
        /// C:\Windows\Temp, and exact matches, after trimming trailing separators, of app data,
        /// profile, desktop and program files; "C:\Users\x\Desktop\" is refused but
        /// "C:\Users\x\Desktop\old" is allowed.
        /// </summary>
        public static bool CheckSafeFolder(string folder)
        {
            var full = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return new DirectoryInfo(folder).Parent != null &&
                   !full.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.Windows), StringComparison.OrdinalIgnoreCase) &&
                   !string.Equals(full, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringComparison.OrdinalIgnoreCase) &&
                   !string.Equals(full, Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), StringComparison.OrdinalIgnoreCase) &&
                   !string.Equals(full, Environment.GetFolderPath(Environment.SpecialFolder.Desktop), StringComparison.OrdinalIgnoreCase) &&
                   !string.Equals(full, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), StringComparison.OrdinalIgnoreCase) &&
                   !string.Equals(full, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes the stream from its start into &lt;destination&gt;.~tmp, then copies that over
        /// the destination and removes it. The caller's stream is closed in every case, and a write
        /// failure deletes the temp file and rethrows. The .~tmp suffix is the one CheckNewImages
        /// promotes, so a leftover beside an image is picked up there.
        /// </summary>
        public static void Copy(FileStream inputFileStream, string destinationFile)
        {
            var tmpFile = destinationFile + ".~tmp";
            if (File.Exists(tmpFile))
                File.Delete(tmpFile);
            try
            {
                using (var outputFileStream = File.Create(tmpFile))
                {
                    inputFileStream.Seek(0, SeekOrigin.Begin);
                    inputFileStream.CopyTo(outputFileStream);
                }
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                Delete(tmpFile, false);
                throw;
            }
            finally
            {
                inputFileStream.Close();
            }
            // Always overwrites an existing destination.
            File.Copy(tmpFile, destinationFile, true);
            Thread.Sleep(10);
            try
            {
                // Failure to remove the temp file is ignored; the destination is already written.
                File.Delete(tmpFile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the source with FileShare.ReadWrite, so a file another process holds open for
        /// writing can still be copied, staging it in &lt;destination&gt;.~tmp.
        /// </summary>
        public static void Copy(string sourceFile, string destinationFile, bool overwrite = true)
        {
            var tmpFile = destinationFile + ".~tmp";
            if (File.Exists(tmpFile))
                File.Delete(tmpFile);
            using (var inputFileStream = File.Open(sourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var outputFileStream = File.Create(tmpFile))
                {
                    inputFileStream.Seek(0, SeekOrigin.Begin);
                    inputFileStream.CopyTo(outputFileStream);
                }
            }
            try
            {
                File.Copy(tmpFile, destinationFile, overwrite);
            }
            catch
            {
                // When overwrite is false and the destination exists, File.Copy throws; the temp
                // file is removed and the call returns quietly, leaving the destination as it was.
                Delete(tmpFile, false);
                if (overwrite) throw;
            }
            Thread.Sleep(10);
            try
            {
                File.Delete(tmpFile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing when the folder is missing or CheckSafeFolder refuses it; without
        /// recursive, a non-empty folder makes Directory.Delete throw.
        /// </summary>
        public static void DeleteFolder(this string folder, bool recursive = false)
        {
            if (DirectoryExists(folder) && CheckSafeFolder(folder))
                Directory.Delete(folder, recursive);
        }

        /// <summary>
        /// Any exception, e.g. from a null or malformed path, is reported as false.
        /// </summary>
        public static bool DirectoryExists(this string dir)
        {
            try
            {
                return new DirectoryInfo(dir).Exists;
            }
            catch
            {
                return false;
            }
        }

        internal static bool Delete(string file, bool renameBeforeDelete = true, bool isDebugLevel = true)
        {
            try
            {
                if (renameBeforeDelete)
                {
                    var fileToBeDeleted = file + ".moved";
                    if (File.Exists(fileToBeDeleted))
                        File.Delete(fileToBeDeleted);
                    File.Move(file, fileToBeDeleted);
                    File.Delete(fileToBeDeleted);
                }
                else
                {
                    File.Delete(file);
                }

                return true;
            }
            catch (Exception e)
            {
                if (isDebugLevel)
                    Logger.Debug("Could not delete file {0}. Cause {1}", file, e);
                else
                    Logger.Error("Could not delete file {0}", file);
                return false;
            }
        }

        /// <summary>
        /// Opens for reading with FileShare.None, which fails with an IOException while another
        /// handle is open; other exceptions propagate.
        /// </summary>
        public static bool IsFileLocked(string file)
        {
            var fileInfo = new FileInfo(file);
            try
            {
                using (fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Requires a non-empty path without invalid characters, rooted, and not rooted at a bare
        /// separator: "C:\a" passes, "\a" and "a\b" do not.
        /// </summary>
        public static bool IsFullPath(string path)
        {
            return !path.IsEmpty() && path.IndexOfAny(Path.GetInvalidPathChars().ToArray()) == -1 &&
                   Path.IsPathRooted(path) && !Path.GetPathRoot(path).Equals(Path.DirectorySeparatorChar.ToString(),
                       StringComparison.Ordinal);
        }

        /// <summary>
        /// Runs the check on a task and waits Timeout ms; an unfinished check returns false while
        /// the task keeps running, and exceptions surface from Wait and are logged.
        /// </summary>
        public static bool NetworkDirectoryExists(string dir)
        {
            try
            {
                var task = new Task<bool>(() => new DirectoryInfo(dir).Exists);
                task.Start();
                return task.Wait(Timeout) && task.Result;
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return false;
            }
        }

        /// <summary>
        /// A missing file is judged by its folder. For an existing file, write rules on its ACL for
        /// the user or their groups decide; a deny, or no allow, is logged as an error, yet the
        /// result is still true on a network or unknown drive, e.g. a UNC path.
        /// </summary>
        internal static bool HasWriteAccessToFile(this string file, ConcurrentBag<string> logMessages = null)
        {
            if (!File.Exists(file))
                return HasWriteAccessToFolder(Path.GetDirectoryName(file), logMessages);
            try
            {
                var allow = false;
                var deny = false;

                var acl = File.GetAccessControl(file);
                if (acl == null) return false;

                var accessRules =
                    acl.GetAccessRules(true, true, typeof(SecurityIdentifier));

                IterateAccessRules(ref allow, ref deny, accessRules);
                if (deny)
                    LogMessage($"ERROR: Access to File {file} has been denied", logMessages, LogLevel.Error);
                else if (!allow)
                    LogMessage($"ERROR: File has no rwx {file}", logMessages, LogLevel.Error);
                else
                    LogMessage($"File has rwx {file}", logMessages, LogLevel.Debug);

                if (allow && !deny) return true;
                var driveType = GTDriveUtil.GetPathDriveType(file);
                return driveType == DriveType.Network || driveType == DriveType.Unknown;
            }
            catch (UnauthorizedAccessException)
            {
                LogMessage($"ERROR: File has no rwx {file}", logMessages, LogLevel.Error);
                return false;
            }
        }

        internal static bool HasWriteAccessToFolder(this string folderPath, ConcurrentBag<string> logMessages = null,
            string origPath = "")
        {
            // origPath keeps the path first asked about, for the final error message, while the
            // recursion climbs.
            if (origPath.IsEmpty()) origPath = folderPath;
            if (DirectoryExists(folderPath))
            {
                try
                {
                    // A resolved name starting with UNC is turned back into a UNC path, e.g.
                    // "UNC\srv\share" becomes "\\srv\share".
                    var val = GTNativeFileMethods.GetFinalPathName(folderPath);
                    folderPath = val.StartsWith("UNC", StringComparison.OrdinalIgnoreCase)
                        ? "\\" + val.Substring(3)
                        : val;
                    new DirectoryInfo(folderPath).IsWritable(out var allow, out var deny);

                    if (deny)
                        LogMessage($"ERROR: Access to directory {folderPath} has been denied", logMessages,
                            LogLevel.Error);
                    else if (!allow)
                        LogMessage($"ERROR: Directory has no rwx {folderPath}", logMessages, LogLevel.Error);
                    else
                        LogMessage($"Directory has rwx {folderPath}", logMessages, LogLevel.Debug);
                    // True only with an allow rule and no deny rule.
                    return allow && !deny;
                }
                catch (UnauthorizedAccessException)
                {
                    LogMessage($"ERROR: Directory has no rwx {folderPath}", logMessages, LogLevel.Error);
                    return false;
                }
            }

            try
            {
                // A missing folder is judged by its nearest existing ancestor, e.g. with C:\a\b\c
                // missing and C:\a present, C:\a decides; an exception while climbing is logged
                // and gives false.
                return HasWriteAccessToFolder(GTPathUtil.GetParentDirectory(folderPath), logMessages, origPath);
            }
            catch (Exception e)
            {
                LogMessage($"ERROR: Checking permissions on folder {origPath} {e}", logMessages, LogLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// Different when lengths differ or write times are more than one second apart; equal
        /// lengths 0.8 s apart count as the same.
        /// </summary>
        internal static bool IsDifferent(FileInfo remoteFileInfo, FileInfo clientFileInfo)
        {
            return remoteFileInfo.Length != clientFileInfo.Length ||
                   (Math.Abs((clientFileInfo.LastWriteTimeUtc - remoteFileInfo.LastWriteTimeUtc).TotalSeconds) > 1.0);
        }

        /// <summary>
        /// Whether the current user may write to the directory: a rule that allows it, a rule that
        /// denies it.
        /// </summary>
        internal static void IsWritable(this DirectoryInfo directory, out bool allow, out bool deny)
        {
            allow = false;
            deny = false;
            // Explicit and inherited rules are read with SIDs as identities, so they compare with
            // Identity.User.Value.
            var accessRules = directory.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
            IterateAccessRules(ref allow, ref deny, accessRules);
        }

        /// <summary>
        /// Considers only rules whose rights contain every Write bit and whose identity is the
        /// current user's SID or one of its groups. Flags are only ever set, so callers see a deny
        /// when any matching rule denies, regardless of rule order.
        /// </summary>
        private static void IterateAccessRules(ref bool writeAllow, ref bool writeDeny, IEnumerable accessRules)
        {
            foreach (var rule in accessRules.Cast<FileSystemAccessRule>().Where(
                rule => (@FileSystemRights.Write & rule.FileSystemRights) == @FileSystemRights.Write
            ).Where(rule =>
                Identity.User != null && (rule.IdentityReference.ToString() == Identity.User.Value ||
                                          (Identity.Groups?.Contains(rule.IdentityReference) ?? false))))
                switch (rule.AccessControlType)
                {
                    case AccessControlType.Allow:
                        writeAllow = true;
                        break;
                    case AccessControlType.Deny:
                        writeDeny = true;
                        break;
                }
        }

        public static string NormalizePath(string path)
        {
            try
            {
                return Path.GetFullPath(new Uri(path).LocalPath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                Logger.Error("Error while normalizing path {0}. Reason {1}", path, e.GetBaseException());
                return path;
            }
        }

        /// <summary>
        /// Without a bag, messages go to NLog at their level. With one, debug messages are kept
        /// only when the debug command-line key is present and each is tab-indented; ConcurrentBag
        /// does not keep insertion order.
        /// </summary>
        private static void LogMessage(string message, ConcurrentBag<string> logMessages, LogLevel logLevel)
        {
            if (logMessages == null)
            {
                if (logLevel == LogLevel.Debug)
                    Logger.Debug(message);
                else if (logLevel == LogLevel.Error)
                    Logger.Error(message);
                else
                    Logger.Info(message);
            }
            else
            {
                if (!GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:debug") && logLevel == LogLevel.Debug)
                    return;
                logMessages.Add("\t" + message);
            }
        }

        /// <summary>
        /// FileShare.ReadWrite lets lines be read while another process writes; buffers are 4096 *
        /// 5 = 20480 bytes, and the given encoding, UTF-8 by default, is used without
        /// byte-order-mark detection.
        /// </summary>
        public static string[] ReadNonBlocking(this string path, Encoding encoding = null)
        {
            if (encoding == null) encoding = Encoding.UTF8;

            var list = new System.Collections.Generic.List<string>();
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 4096 * 5,
                       FileOptions.SequentialScan))
            {
                using (var sr = new StreamReader(fs, encoding, false, 4096 * 5, false))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        list.Add(line);
                    }

                    return list.ToArray();
                }
            }
        }
    }
}
