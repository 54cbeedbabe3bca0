/*
 * Derives the application's folder layout from a root directory, found by walking up from the
 * current directory, the app base directory or this assembly's folder until a folder holds
 * software/<Executable>. That root and its last path segment, used as the app system name, are
 * cached in static fields. Most path getters join the root with fixed subfolders; the remote
 * variants insert the app system name between a given server root and "configuration", so the same
 * layout is reached on a share. The Set methods store overrides that later getters read and also
 * set process environment variables, and staged images ending in .~tmp or .new are promoted over
 * their final names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using NLog;
using Shared.DB;
using Shared.DB.DTO;
using Shared.Extensions;

namespace Shared.Util
{
    public static class GTAppUtil
    {
        public const string GT = "GENIUS_TOOLS";
        public const string Gardenor = "GARDENOR";
        public const string Galrora = "GALRORA";
        private const string ExportDll = "exportToSQLite.exe";
        private const string AllUsers = "allusers";
        private const string DefaultDatabase = "elrotra.db";
        private const string Executable = "GARDENOR.exe";
        private const string ExitLogger = "exitLogger";
        private const string GlobalizeDir = "i18N";
        private const string ServerOnly = "serveronly";
        private const string UserData = "userdata";
        private const string InstallDepot = "installdepot";
        private const string DataLib = "datalib";
        private const string MessageFolder = "_Information";
        private const string Users = "users";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly string TempSubFolder = "gardenor";
        /// <summary>
        /// Filled by GetAppSystem and GetRootDir; each stays null while no root is found, so the
        /// lookup repeats on the next call.
        /// </summary>
        private static string _appSystem;
        private static string _rootDir;
        /// <summary>
        /// Overrides filled by SetUserHome, SetUserName and SetAppData; the getters use them only
        /// when non-empty, and for home and app data only when IsPath accepts them, otherwise they
        /// fall back to the OS values.
        /// </summary>
        private static string _userHome;
        private static string _userName;
        private static string _appData;

        /// <summary>
        /// The suffix is the capitalized app system name, e.g. a root ending in "demo" gives
        /// "Demo"; an empty name leaves only the prefix with its trailing space.
        /// </summary>
        public static string AppName => "GENIUS TOOLS Starter " + GetAppSystemCapitalized();

        /// <summary>
        /// Promotes staged images for several base names:
        /// &lt;userdata&gt;/&lt;user&gt;/&lt;user&gt;, _Images/&lt;app system&gt;, every file name
        /// in configuration/_Images and each unit's _Images/&lt;unit name&gt;; applicationFolder
        /// only selects the units folder.
        /// </summary>
        public static void CheckNewUserOrEnvImages(string applicationFolder)
        {
            CheckNewImages(Path.Combine(GetUserData(), GetUserName()));
            CheckNewImages(Path.Combine(GetRootDir(), "_Images", GetAppSystem()));
            var imageDir = Path.Combine(GetRootDir(), "configuration", "_Images");
            if (GTFileUtil.DirectoryExists(imageDir))
            {
                // Each file's name without its last extension is the base, so "logo.png" yields
                // base "logo" and a "logo.png.new" or "logo.jpg.~tmp" beside it is promoted; files
                // sharing a base only repeat a check that finds nothing the second time.
                foreach (var image in Directory.GetFiles(imageDir))
                {
                    CheckNewImages(Path.Combine(GetRootDir(), "configuration", "_Images",
                        Path.GetFileNameWithoutExtension(image)));
                }
            }

            // Without a units folder the unit images are skipped; the folder path is resolved
            // again for the loop.
            if (!GTFileUtil.DirectoryExists(GetUnitsFolder(applicationFolder)))
                return;
            foreach (var unitFolder in Directory.EnumerateDirectories(GetUnitsFolder(applicationFolder)))
            {
                // A unit folder "units/A" gives base "units/A/_Images/A", the image named after
                // the unit.
                CheckNewImages(Path.Combine(unitFolder, "_Images",
                    Path.GetFileName(unitFolder) ?? string.Empty));
            }
        }

        /// <summary>
        /// Path.Combine throws on a null root, so when no root is found this returns an empty
        /// string instead of failing; GetDataFolder and GetProjectsFolder follow the same pattern.
        /// </summary>
        public static string GetAppsFolder(string applicationFolder)
        {
            try
            {
                return Path.Combine(GetRootDir(), applicationFolder, "apps");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The last segment of the root, e.g. "C:\tools\demo" gives "demo"; Path.GetFileName(null)
        /// is null, so a value is cached only once a root exists.
        /// </summary>
        public static string GetAppSystem() { return _appSystem ?? (_appSystem = Path.GetFileName(GetRootDir())); }

        /// <summary>
        /// Upper-cases only the first character; a null or empty name throws inside the try and
        /// yields an empty string.
        /// </summary>
        public static string GetAppSystemCapitalized()
        {
            try
            {
                var s = GetAppSystem()[0];
                return (s.ToString().ToUpper() + GetAppSystem().Substring(1)).Trim();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Tries &lt;root&gt;/_Images/&lt;app system&gt; with .svg, then .png, then .jpg and
        /// returns the first that exists, else an empty string; ShowAppSystemImage and
        /// ShowAppSystemText key off that empty result.
        /// </summary>
        public static string GetAppSystemImage()
        {
            var file = Path.Combine(GetRootDir(), "_Images", GetAppSystem() + ".svg");
            if (File.Exists(file))
                return file;
            file = Path.Combine(GetRootDir(), "_Images", GetAppSystem() + ".png");
            if (File.Exists(file))
                return file;
            file = Path.Combine(GetRootDir(), "_Images", GetAppSystem() + ".jpg");
            return File.Exists(file) ? file : string.Empty;
        }

        public static string GetAuthProviderFolder() { return Path.Combine(GetRootDir(), "auth_provider"); }

        public static string GetConfigEditor()
        {
            return Path.Combine(GetRootDir(), "tools", "config-editor", "GTConfigEditor.exe");
        }

        /// <summary>
        /// The override counts only when non-empty and IsPath can build a FileInfo from it;
        /// otherwise the OS roaming application data folder is returned.
        /// </summary>
        internal static string GetAppData()
        {
            return !_appData.IsEmpty() && IsPath(_appData)
                ? _appData
                : Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// Without a sync server the folder sits three constant folder names deep under app data;
        /// with one, it is that server's per-user folder as built by GetRemoteUserFolder.
        /// </summary>
        internal static string GetConfigFolder(string syncServer = null)
        {
            return syncServer == null ? Path.Combine(GetAppData(), Galrora, GT, Gardenor) : GetRemoteUserFolder(syncServer);
        }

        /// <summary>
        /// One path per current unit, in CurrentUnits order, each the units folder joined with the
        /// unit's TxtConfigPath; an empty list when no unit is current.
        /// </summary>
        internal static IEnumerable<string> GetCurrentUnitFolders(string applicationFolder)
        {
            if (GTAbstractGlobals.CurrentUnits.Count == 0) return new List<string>(0);

            var ret = new List<string>(GTAbstractGlobals.CurrentUnits.Count);
            ret.AddRange(GTAbstractGlobals.CurrentUnits.Select(u =>
                Path.Combine(GetUnitsFolder(applicationFolder), u.Unit.TxtConfigPath)));
            return ret;
        }

        public static string GetCurrentUserFolder(string applicationFolder)
        {
            return GetCurrentUserFolder(GetRootDir(), applicationFolder);
        }

        /// <summary>
        /// Layout is &lt;rootDir&gt;/&lt;applicationFolder&gt;/configuration/users/&lt;user
        /// name&gt;, where the user name honours SetUserName.
        /// </summary>
        public static string GetCurrentUserFolder(string rootDir, string applicationFolder)
        {
            return Path.Combine(rootDir, applicationFolder, "configuration", Users, GetUserName());
        }

        /// <summary>
        /// Remote inserts the app system name below the given root, e.g. root "\\srv\share" and
        /// system "demo" give "\\srv\share\demo\configuration\database\BackupBeforeUpgrade"; the
        /// local branch reads GetRootDir, not rootDir. The folder is created when missing, so even
        /// a lookup has that side effect.
        /// </summary>
        public static string GetDatabaseBackupFolder(string rootDir = null, bool isRemote = false)
        {
            var db = isRemote
                ? Path.Combine(rootDir ?? GetRootDir(), GetAppSystem(), "configuration", "database",
                    "BackupBeforeUpgrade")
                : Path.Combine(GetRootDir(), "configuration", "database",
                    "BackupBeforeUpgrade");
            if (!GTFileUtil.DirectoryExists(db)) Directory.CreateDirectory(db);
            return db;
        }

        /// <summary>
        /// Same layout and creation rule as GetDatabaseBackupFolder, ending in BackupDefaultAuth.
        /// </summary>
        public static string GetDatabaseBackupAuthFolder(string rootDir = null, bool isRemote = false)
        {
            var db = isRemote
                ? Path.Combine(rootDir ?? GetRootDir(), GetAppSystem(), "configuration", "database",
                    "BackupDefaultAuth")
                : Path.Combine(GetRootDir(), "configuration", "database",
                    "BackupDefaultAuth");
            if (!GTFileUtil.DirectoryExists(db)) Directory.CreateDirectory(db);
            return db;
        }

        /// <summary>
        /// Joins the database folder with the file name, which defaults to the DefaultDatabase
        /// constant.
        /// </summary>
        internal static string GetDatabaseFile(string dbFileName = DefaultDatabase, string rootFolder = null,
            bool isRemote = false)
        {
            return Path.Combine(GetDatabaseFolder(rootFolder, isRemote), dbFileName);
        }

        /// <summary>
        /// Unlike the backup folders, the local branch here honours rootDir; the remote branch adds
        /// the app system name the same way.
        /// </summary>
        public static string GetDatabaseFolder(string rootDir = null, bool isRemote = false)
        {
            return isRemote
                ? Path.Combine(rootDir ?? GetRootDir(), GetAppSystem(), "configuration", "database")
                : Path.Combine(rootDir ?? GetRootDir(), "configuration", "database");
        }

        public static string GetDataFolder(string applicationFolder)
        {
            try
            {
                return Path.Combine(GetRootDir(), applicationFolder, "data");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The datalib folder sits beside the root, under the folder GTPathUtil.GetParentDirectory
        /// returns for it.
        /// </summary>
        internal static string GetDataLib() { return Path.Combine(GTPathUtil.GetParentDirectory(GetRootDir()), DataLib); }

        /// <summary>
        /// The same &lt;root&gt;/software/&lt;Executable&gt; path that SearchForRootDir probes to
        /// recognise a root.
        /// </summary>
        internal static string GetExecutable(string rootDir = null)
        {
            return Path.Combine(rootDir ?? GetRootDir(), "software", Executable);
        }

        internal static string GetExitLoggerFolder() { return Path.Combine(GetRootDir(), UserData, ExitLogger); }

        /// <summary>
        /// Tries the current directory, then the base directory, then the root; SearchExportUtil
        /// returns null for a null directory, so a missing root just ends the chain with null.
        /// </summary>
        public static string GetExportUtil()
        {
            return SearchExportUtil(Environment.CurrentDirectory) ?? SearchExportUtil(AppContext.BaseDirectory) ??
                   SearchExportUtil(GetRootDir());
        }

        /// <summary>
        /// Uses the root, else this assembly's folder, else "."; picks help/&lt;current
        /// language&gt;/file and falls back to help/en/file, which is returned even when it does
        /// not exist.
        /// </summary>
        public static string GetGlobalHelpFile(string file)
        {
            var root = GetRootDir();
            var dir = root ?? Path.GetDirectoryName(Assembly.GetAssembly(typeof(GTAppUtil)).Location) ?? ".";
            var langDir = Path.Combine(dir, "help",
                Shared.i18n.GTLangUtil.CurrentLang ?? "en", file);
            return File.Exists(langDir) ? langDir : Path.Combine(dir, "help", "en", file);
        }

        /// <summary>
        /// Hashes the entry assembly location, or "unknown", with MD5 and writes it as 32 lowercase
        /// hex characters, so each executable location gets its own folder under
        /// &lt;config&gt;/GTSA.
        /// </summary>
        public static string GetGtsaConfigFolder()
        {
            var sb = new StringBuilder();
            var hash = new MD5CryptoServiceProvider()
                .ComputeHash(Encoding.ASCII.GetBytes(Assembly.GetEntryAssembly()?.Location ?? "unknown"));
            foreach (var b in hash)
            {
                sb.Append(b.ToString("x2"));
            }

            return Path.Combine(GetConfigFolder(), "GTSA", sb.ToString());
        }

        /// <summary>
        /// Same hex hashing applied to the db string, giving one folder per database name inside
        /// the per-executable GTSA folder.
        /// </summary>
        public static string GetGtsaDbWorkFolder(string db)
        {
            var sb = new StringBuilder();
            var hash = new MD5CryptoServiceProvider()
                .ComputeHash(Encoding.ASCII.GetBytes(db));
            foreach (var b in hash)
            {
                sb.Append(b.ToString("x2"));
            }

            return Path.Combine(GetGtsaConfigFolder(), sb.ToString());
        }

        /// <summary>
        /// Null gives an empty string and the name is trimmed. Help lives under
        /// &lt;root&gt;/software/help, or under the current directory when no root is found; the
        /// current-language file is used when present, else the en path unchecked.
        /// </summary>
        public static string GetHelpFile(string file)
        {
            if (file == null) return string.Empty;
            file = file.Trim();
            var root = GetRootDir();
            var dir = root != null ? Path.Combine(root, "software") : Environment.CurrentDirectory;
            var langDir = Path.Combine(dir, "help",
                Shared.i18n.GTLangUtil.CurrentLang ?? "en", file);
            return File.Exists(langDir) ? langDir : Path.Combine(dir, "help", "en", file);
        }

        public static string GetHelpRootFolder()
        {
            var root = GetRootDir();
            var dir = root != null ? Path.Combine(root, "software") : Environment.CurrentDirectory;
            return Path.Combine(dir, "help");
        }

        /// <summary>
        /// Looks for an installdepot folder two GetParentDirectory steps above the current
        /// directory, then above the base directory, and returns null when neither exists. Only an
        /// exception during these checks switches to the root, or to the base directory's parent
        /// when no root is found.
        /// </summary>
        internal static string GetInstallDepot()
        {
            string ret;
            try
            {
                ret = GTFileUtil.DirectoryExists(Path.Combine(GTPathUtil.GetParentDirectory(GTPathUtil.GetParentDirectory(Environment.CurrentDirectory)),
                        InstallDepot))
                    ? Path.Combine(
                        GTPathUtil.GetParentDirectory(GTPathUtil.GetParentDirectory(Environment.CurrentDirectory)),
                        InstallDepot)
                    : null;
                if (ret != null) return ret;
                ret = GTFileUtil.DirectoryExists(Path.Combine(GTPathUtil.GetParentDirectory(GTPathUtil.GetParentDirectory(AppContext.BaseDirectory)),
                        InstallDepot))
                    ? Path.Combine(
                        GTPathUtil.GetParentDirectory(GTPathUtil.GetParentDirectory(AppContext.BaseDirectory)),
                        InstallDepot)
                    : null;
            }
            catch
            {
                ret = GetRootDir() ?? GTPathUtil.GetParentDirectory(AppContext.BaseDirectory);
            }

            return ret;
        }

        /// <summary>
        /// Resolved from the base directory rather than the root, so it follows the running
        /// binaries.
        /// </summary>
        internal static string GetLocalizationDir()
        {
            return Path.Combine(AppContext.BaseDirectory, GlobalizeDir);
        }

        /// <summary>
        /// A null project name makes Path.Combine throw, which is logged at debug level and gives
        /// an empty string; when GetProjectsFolder itself returned an empty string the result is
        /// just projectDir.
        /// </summary>
        internal static string GetProjectFolder(string projectDir, string applicationFolder)
        {
            try
            {
                return Path.Combine(GetProjectsFolder(applicationFolder), projectDir);
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return string.Empty;
            }
        }

        public static string GetProjectsFolder(string applicationFolder)
        {
            try
            {
                return Path.Combine(GetRootDir(), applicationFolder, "configuration", "projects");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Local gives &lt;root&gt;/configuration/_Images, the folder CheckNewUserOrEnvImages
        /// scans; remote adds the app system name below the given root.
        /// </summary>
        public static string GetProjectsImageFolder(string rootDir = null, bool isRemote = false)
        {
            return isRemote
                ? Path.Combine(rootDir ?? GetRootDir(), GetAppSystem(), "configuration", "_Images")
                : Path.Combine(rootDir ?? GetRootDir(), "configuration", "_Images");
        }

        /// <summary>
        /// With dir, searches upward from it and leaves the cache alone; without, returns the
        /// cached root or searches the current directory, base directory and assembly folder in
        /// that order. A null result is not cached, so a later call searches again.
        /// </summary>
        internal static string GetRootDir(string dir = null)
        {
            if (dir != null) return SearchForRootDir(dir);
            if (_rootDir != null) return _rootDir;
            _rootDir = SearchForRootDir(Environment.CurrentDirectory) ?? SearchForRootDir(AppContext.BaseDirectory) ??
                       SearchForRootDir(Path.GetDirectoryName(Assembly.GetAssembly(typeof(GTAppUtil)).Location));
            return _rootDir;
        }

        internal static string GetStandardFolder(string applicationFolder)
        {
            return Path.Combine(GetRootDir(), applicationFolder, "configuration", "standard");
        }

        /// <summary>
        /// syncServerDir replaces the root, giving &lt;server&gt;/userdata/&lt;user&gt;.
        /// </summary>
        internal static string GetUserData(string syncServerDir = null)
        {
            return Path.Combine(syncServerDir ?? GetRootDir(), UserData, GetUserName());
        }

        /// <summary>
        /// allUsers selects the shared allusers folder instead of the per-user one.
        /// </summary>
        internal static string GetUserFolder(bool allUsers = false)
        {
            return allUsers ? Path.Combine(GetRootDir(), UserData, AllUsers) : Path.Combine(GetRootDir(), UserData, GetUserName());
        }

        /// <summary>
        /// Same override rule as GetAppData, falling back to the OS user profile.
        /// </summary>
        internal static string GetUserHome()
        {
            return !_userHome.IsEmpty() && IsPath(_userHome)
                ? _userHome
                : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        }

        /// <summary>
        /// A null or empty override means the OS login name.
        /// </summary>
        internal static string GetUserName() { return _userName.IsEmpty() ? Environment.UserName : _userName; }

        /// <summary>
        /// A dir makes GetRootDir search upward from it without caching, so the units of another
        /// installation can be addressed.
        /// </summary>
        public static string GetUnitsFolder(string applicationFolder, string dir = null)
        {
            return Path.Combine(GetRootDir(dir), applicationFolder, "configuration", "units");
        }

        /// <summary>
        /// Each extension is checked for .~tmp before .new, so when both exist the .new file is
        /// promoted last and wins. Any exception is swallowed and skips the remaining checks for
        /// this base.
        /// </summary>
        private static void CheckNewImages(string imagePathWithoutExtension)
        {
            try
            {
                CopyNewImage(imagePathWithoutExtension, ".jpg.~tmp", ".jpg");
                CopyNewImage(imagePathWithoutExtension, ".png.~tmp", ".png");
                CopyNewImage(imagePathWithoutExtension, ".gif.~tmp", ".gif");
                CopyNewImage(imagePathWithoutExtension, ".svg.~tmp", ".svg");
                CopyNewImage(imagePathWithoutExtension, ".jpg.new", ".jpg");
                CopyNewImage(imagePathWithoutExtension, ".png.new", ".png");
                CopyNewImage(imagePathWithoutExtension, ".gif.new", ".gif");
                CopyNewImage(imagePathWithoutExtension, ".svg.new", ".svg");
            }
            catch
            {
            }
        }

        /// <summary>
        /// The final file is deleted first because File.Move fails when the target exists;
        /// File.Delete does nothing when it is missing.
        /// </summary>
        private static void CopyNewImage(string file, string newFile, string fileext)
        {
            if (!File.Exists(file + newFile)) return;
            File.Delete(file + fileext);
            File.Move(file + newFile, file + fileext);
        }

        /// <summary>
        /// Creates an empty file named by a new GUID plus extension in the temp folder; the using
        /// block closes the handle at once so callers can open the path themselves.
        /// </summary>
        private static string CreateFile(string extension)
        {
            Directory.CreateDirectory(GetTempFolder());
            var execFile = Path.Combine(GetTempFolder(), Guid.NewGuid() + extension);
            using (File.Create(execFile)){}

            return execFile;
        }

        /// <summary>
        /// Layout is &lt;server or root&gt;/&lt;app system&gt;/serveronly/userdata/&lt;user&gt;.
        /// </summary>
        private static string GetRemoteUserFolder(string syncServerDir = null)
        {
            return Path.Combine(syncServerDir ?? GetRootDir(), GetAppSystem(), ServerOnly, UserData, GetUserName());
        }

        /// <summary>
        /// Returns false only when the FileInfo constructor throws, e.g. for an empty string or
        /// invalid characters; any constructible path counts, whether or not it exists.
        /// </summary>
        private static bool IsPath(string path)
        {
            FileInfo fileInfo;
            try
            {
                fileInfo = new FileInfo(path);
            }
            catch
            {
                return false;
            }

            return fileInfo != null;
        }

        public static string GetRandomBatchFile()
        {
            return CreateFile(".bat");
        }

        public static string GetRandomTempFile()
        {
            return CreateFile(".tmp");
        }

        public static string GetRootInformationDir()
        {
            return Path.Combine(GetRootDir(), MessageFolder);
        }

        /// <summary>
        /// CreateDirectory does nothing when the folder exists, so each call both ensures and
        /// returns the TempSubFolder under the system temp path.
        /// </summary>
        public static string GetTempFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), TempSubFolder);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Expands variables such as %USERPROFILE%, creates the folder, then sets APPDATA for this
        /// process and the override that GetAppData reads.
        /// </summary>
        public static void SetAppData(string newAppData)
        {
            var appData = Environment.ExpandEnvironmentVariables(newAppData);
            if (!Directory.Exists(appData)) Directory.CreateDirectory(appData);
            Environment.SetEnvironmentVariable("APPDATA", appData);
            _appData = appData;
        }

        /// <summary>
        /// Expands variables and forces a trailing separator, e.g. "C:\Users\x" becomes
        /// "C:\Users\x\"; the folder is not created, and HOME is set for this process.
        /// </summary>
        public static void SetUserHome(string userHome)
        {
            _userHome = Environment.ExpandEnvironmentVariables(userHome);
            _userHome = _userHome.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? _userHome
                : _userHome + Path.DirectorySeparatorChar;
            Environment.SetEnvironmentVariable("HOME", _userHome);
        }

        /// <summary>
        /// Stores the override GetUserName returns and mirrors it into a process environment
        /// variable; an empty value makes GetUserName fall back to the OS login name.
        /// </summary>
        public static void SetUserName(string userName)
        {
            _userName = Environment.UserName;
            _userName = userName;
            Environment.SetEnvironmentVariable("GARDENOR_USER", _userName);
        }

        /// <summary>
        /// XORs each UTF-8 byte with the key character at index i % 10, e.g. the byte at index 12
        /// with key[2], so the output has as many bytes as the input before Base64 encoding into a
        /// process environment variable.
        /// </summary>
        public static void SetPasswordEncrypted(string pwd)
        {
            var key = new[] {'K', 'E', 'Y', 'P', 'L', 'A', 'C', 'E', 'H', 'R'};
            var msg = Encoding.UTF8.GetBytes(pwd);
            var enc = new byte[msg.Length];
            for (var i = 0; i < msg.Length; i++)
            {
                enc[i] = (byte)(msg[i] ^ key[i % key.Length]);
            }

            Environment.SetEnvironmentVariable("GARDENOR_WT_PWD", Convert.ToBase64String(enc));
        }

        /// <summary>
        /// Exactly one of image and text is visible, decided by whether GetAppSystemImage finds a
        /// file.
        /// </summary>
        public static Visibility ShowAppSystemImage()
        {
            return GetAppSystemImage().IsEmpty() ? Visibility.Collapsed : Visibility.Visible;
        }

        public static Visibility ShowAppSystemText()
        {
            return GetAppSystemImage().IsEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Prefers &lt;dir&gt;/software over dir itself.
        /// </summary>
        private static string SearchExportUtil(string dir)
        {
            if (dir == null) return null;
            if (File.Exists(Path.Combine(dir, "software", ExportDll))) return Path.Combine(dir, "software", ExportDll);
            return File.Exists(Path.Combine(dir, ExportDll)) ? Path.Combine(dir, ExportDll) : null;
        }

        /// <summary>
        /// Walks upward until a folder holds software/&lt;Executable&gt; and returns that folder,
        /// or null once GetParentDirectory yields null.
        /// </summary>
        private static string SearchForRootDir(string dir)
        {
            while (dir != null)
            {
                if (File.Exists(Path.Combine(dir, "software", Executable))) break;
                dir = GTPathUtil.GetParentDirectory(dir);
            }

            return dir;
        }
    }
}
