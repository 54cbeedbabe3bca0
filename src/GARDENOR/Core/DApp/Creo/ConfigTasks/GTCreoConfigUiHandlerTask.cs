/*
 * Manages Creo customization .ui files around a launch. OnValidate builds the admin and user file
 * names from the software type and computes candidate locations in the text directory, the home
 * settings folder and the start folder. It also stores the alternative path, chooses the user
 * destination from UiFileLocation, stores that destination on the project and checks access,
 * throwing ERR-4. OnBeforeDo deletes existing ui files wherever the matching delete switch is on.
 * OnDo then copies an admin file and a user file into place without overwriting existing ones.
 * Both read fields that OnValidate fills, so validation has to run first. SearchAdminUiFile and
 * SearchUserUiFile look for source files from the most specific folder to the standard one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;
using NLog;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Util;

// ReSharper disable once CheckNamespace
namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    /// <summary>
    ///     Updates the ui file
    /// </summary>
    internal class GTCreoConfigUiHandlerTask : GTGenericCreoTask
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const string Ptc = "PTC";
        private const string ProEngineer = "ProENGINEER";
        private const string Wildfire = "Wildfire";
        private const string Wf = ".wf";
        private const string Settings = ".Settings";
        private const string ErrorCode = "ERR-4";
        /// <summary>
        /// Set only when AltPath is non-empty, even if UseAltPath is No, so OnBeforeDo can still
        /// delete a file there. Otherwise it stays null, and File.Exists then returns false.
        /// </summary>
        private string _adminConfigUiAltPath;
        private string _adminConfigUiFileName;
        /// <summary>
        /// The home settings location is derived from PtcWfRoot, or from the AppData folder when
        /// that is empty or cannot be resolved. It is one of the two possible user destinations.
        /// </summary>
        private string _configUiHome;
        /// <summary>
        /// The start folder location is derived from TxtProeUserDir, or from the current directory
        /// when that is empty.
        /// </summary>
        private string _configUiStart;
        private string _configUiTxT;
        private string _projectDir;
        /// <summary>
        /// Filled in OnValidate; OnBeforeDo takes it from the project if validation has not set it.
        /// </summary>
        private IGTCreoSystemEnvs _sysEnv;
        /// <summary>
        /// Either _configUiStart or _configUiHome, chosen by UiFileLocation in OnValidate.
        /// </summary>
        private string _userConfigUiDestination;
        private string _userConfigUiFileName;


      

        /// <summary>
        ///     Gets the configs.
        /// </summary>
        /// <returns>System.Collections.Generic.List&lt;System.Collections.Generic.List&lt;System.String&gt;&gt;.</returns>
        public List<List<string>> GetConfigs()
        {
            // Returns two inner lists of one path each: the admin file first, then the user file.
            // A path is an empty string when nothing is found. The capacity arguments only
            // preallocate, and each list still holds one entry. Before OnValidate sets the names
            // and project folder, Path.Combine receives null and the searches end in their catch
            // blocks.
            var result = new List<List<string>>(2)
                {
                    new List<string>(0) { SearchAdminUiFile() },
                    new List<string>(1) { SearchUserUiFile() }
                }
                ;

            return result;
        }
        /// <summary>
        /// Called when [before do].
        /// </summary>
        /// <param name="prj">The prj.</param>
        /// <param name="app">The GTCreoAppDto.</param>
        public override void OnBeforeDo(
            IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            if (_sysEnv == null) _sysEnv = prj.SysEnv;
            // Each of the four deletions below needs its own switch set to Yes and the file to
            // exist; otherwise only a skip line is logged.
            if (_sysEnv.DelConfigUiInHome == GTYesNo.Yes && File.Exists(_configUiHome))
            {
                Logger.Info("Deleting {0}", _configUiHome);
                GTFileUtil.Delete(_configUiHome, true);
            }
            else
            {
                Logger.Info("Skip deleting {0}", _configUiHome);
            }

            if (_sysEnv.DelConfigUiInStart == GTYesNo.Yes && File.Exists(_configUiStart))
            {
                Logger.Info("Deleting {0}", _configUiStart);
                GTFileUtil.Delete(_configUiStart, true);
            }
            else
            {
                Logger.Info("Skip deleting {0}", _configUiStart);
            }

            if (_sysEnv.DelConfigUiInText == GTYesNo.Yes && File.Exists(_configUiTxT))
            {
                Logger.Info("Deleting {0}", _configUiTxT);
                GTFileUtil.Delete(_configUiTxT, true);
            }
            else
            {
                Logger.Info("Skip deleting {0}", _configUiTxT);
            }
            // Deletion in the alternative path does not depend on UseAltPath, only on the delete
            // switch and on the stored path existing.
            if (_sysEnv.DelConfigUiInAltPath == GTYesNo.Yes && File.Exists(_adminConfigUiAltPath))
            {
                Logger.Info("Deleting {0}", _adminConfigUiAltPath);
                GTFileUtil.Delete(_adminConfigUiAltPath, true);
            }
            else
            {
                Logger.Info("Skip deleting {0}", _adminConfigUiAltPath);
            }
        }

        /// <summary>
        ///     Called when [do].
        /// </summary>
        /// <param name="prj">The prj.</param>
        /// <param name="app">The GTCreoAppDto.</param>
        public override void OnDo(
            IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            try
            {
                _configUiHome = app.ResolveSetting(_configUiHome);
                Logger.Info("{0}", new string('-', 68));
                prj.SendProgressDetail("Copy ui file");
                if (prj.SysEnv.CopyConfigUi == GTYesNo.Yes)
                {
                    Logger.Info("Copy customization.ui enabled");
                    // The admin file goes to the Creo text directory by default.
                    var adminUiDestination = Path.Combine(app.AppDefinition.GetTextDir(), _adminConfigUiFileName);

                    if (prj.SysEnv.UseAltPath == GTYesNo.Yes && !prj.SysEnv.AltPath.IsEmpty())
                    {
                        if (app.AppDefinition.IsLowerThan("9.0.1.0"))
                            Logger.Info(
                                "Alternative path is not supported in this Creo version. Fallback to Creo text directory.");
                        else
                            adminUiDestination = _adminConfigUiAltPath;
                    }
                    var uiFile = SearchAdminUiFile();

                    // The admin file is copied only when the destination is absent, a source was
                    // found and the destination is writable. The empty string returned for "not
                    // found" fails File.Exists.
                    if (!File.Exists(adminUiDestination) && File.Exists(uiFile) && GTFileUtil.HasWriteAccessToFile(adminUiDestination))
                        TryCopyFile(uiFile, adminUiDestination);


                    // A user file from UserConfigDir takes precedence; when it was copied, the
                    // project search below is skipped.
                    if (CopyUserUi(prj, app, _userConfigUiDestination)) return;
                    // An existing user destination is never overwritten, whichever folder
                    // UiFileLocation selected.
                    if (File.Exists(_userConfigUiDestination))
                    {
                        Logger.Info("Skipping copy ui file. File {0} exists. Do not overwrite file.",
                            _userConfigUiDestination);
                        return;
                    }

                    if (!GTFileUtil.HasWriteAccessToFile(_userConfigUiDestination))
                    {
                        Logger.Info("Skipping copy ui file. No rwx access for {0} .", _userConfigUiDestination);
                        return;
                    }
                    var projectConfigUi = SearchUserUiFile();
                          
                    CopyUiToUserDir(projectConfigUi, _userConfigUiDestination);
                }
                else
                {
                    Logger.Info("Copy customization.ui disabled");
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and not rethrown, so a failed copy does not stop the launch.
                // The finally block still logs the end marker.
                Logger.Error(exception);
            }
            finally
            {
                Logger.Info("Finished copying ui file");
                Logger.Info("");
            }
        }

        /// <summary>
        ///     Called when [validate].
        /// </summary>
        /// <param name="prj">The prj.</param>
        /// <param name="app">The GTCreoAppDto.</param>
        public override void OnValidate(
            IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            // For a software type X, the names are "creo_X_admin_customization.ui" and
            // "creo_X_customization.ui". These names are what the search methods look for.
            _adminConfigUiFileName = "creo_" + app.AppDefinition.GetSoftwareType() + "_admin_customization.ui";
            _userConfigUiFileName = "creo_" + app.AppDefinition.GetSoftwareType() + "_customization.ui";

            var logMessages = new ConcurrentBag<string>
            {
                "**********",
                "\tStart calculate config.ui",
                prj.SysEnv.UiFileLocation == GTUiFileLocation.Start
                    ? "\tDestination user config.ui: Start folder"
                    : "\tDestination user config.ui: %PTC_WF_ROOT%"
            };
            // The resolved alternative path is kept whenever AltPath is set; whether it is used
            // for copying is decided again in OnDo.
            if(!prj.SysEnv.AltPath.IsEmpty())
                 _adminConfigUiAltPath=app.ResolveSetting(Path.Combine(prj.SysEnv.AltPath, _adminConfigUiFileName));
            if(prj.SysEnv.UseAltPath == GTYesNo.Yes && !prj.SysEnv.AltPath.IsEmpty())
                logMessages.Add("\tDestination admin config.ui: Alternative path");
            else
                logMessages.Add("\tDestination admin config.ui: Creo Text");
            _sysEnv = prj.SysEnv;
            _projectDir = GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric");
            _configUiTxT = app.ResolveSetting(Path.Combine(app.AppDefinition.GetTextDir(),
                GTCreoUtil.GenerateUiFileName(app.AppDefinition.GetSoftwareType(), true)));

            // With no PtcWfRoot, the home file lives under AppData in
            // PTC\ProENGINEER\Wildfire\.wf\.Settings. Otherwise it lives in the .Settings folder
            // under the resolved root.
            if (prj.Prj.PtcWfRoot.IsEmpty())
                _configUiHome = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Ptc,
                    ProEngineer, Wildfire, Wf, Settings,
                    GTCreoUtil.GenerateUiFileName(app.AppDefinition.GetSoftwareType(), false));
            else
            {
                try
                {
                    _configUiHome = Path.Combine(app.ResolveSetting(prj.Prj.PtcWfRoot),
                        Settings, GTCreoUtil.GenerateUiFileName(app.AppDefinition.GetSoftwareType(), false));
                }
                catch
                {
                    _configUiHome = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        Ptc,
                        ProEngineer, Wildfire, Wf, Settings,
                        GTCreoUtil.GenerateUiFileName(app.AppDefinition.GetSoftwareType(), false));
                }
            }
            _configUiHome = app.ResolveSetting(_configUiHome);
            // The start folder is TxtProeUserDir when set, otherwise the process's current
            // directory at validation time.
            _configUiStart = app.ResolveSetting(Path.Combine(prj.Prj.TxtProeUserDir.IsEmpty()
                    ? Environment.CurrentDirectory
                    : prj.Prj.TxtProeUserDir,
                GTCreoUtil.GenerateUiFileName(app.AppDefinition.GetSoftwareType(), false)));
            // Only GTUiFileLocation.Start selects the start folder; any other value selects the
            // home folder.
            _userConfigUiDestination = prj.SysEnv.UiFileLocation == GTUiFileLocation.Start
                ? _configUiStart
                : _configUiHome;
            ((GTCreoProject)prj).UserUiDestination = _userConfigUiDestination;
            // CheckAccess can throw ERR-4. It runs before the log bag is handed to JalleMexLogger,
            // so in that case these messages are not delivered.
            CheckAccess(prj, logMessages);
            if (!File.Exists(_configUiHome)) logMessages.Add(_configUiHome + " not found");
            logMessages.Add("\tFinished calculate config.ui");
            logMessages.Add("**********");
            JalleMexLogger.GetInstance().AddMessage(prj.Prj.IntProjectId, JalleMexType.Creo, logMessages);
        }


        private void CheckAccess(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            ConcurrentBag<string> logMessages)
        {
            // Write access to the home file is required whenever it is to be deleted, even if it
            // does not exist yet.
            if (_sysEnv.DelConfigUiInHome == GTYesNo.Yes && !GTFileUtil.HasWriteAccessToFile(_configUiHome, logMessages))
                throw new GTValidationException(ErrorCode, "Insufficient rights for file " + _configUiHome);
            // The text-directory file is checked only if it exists; a missing file is just logged
            // on the next line.
            if (_sysEnv.DelConfigUiInText == GTYesNo.Yes && File.Exists(_configUiTxT) && !GTFileUtil.HasWriteAccessToFile(_configUiTxT, logMessages))
                throw new GTValidationException(ErrorCode, "Insufficient rights for file " + _configUiTxT);
            if (!File.Exists(_configUiTxT)) logMessages.Add(_configUiTxT + " not found");

            // When copying is enabled and ConfigInHome is Yes, the home folder must be writable.
            // This check uses the home folder even if UiFileLocation points the user destination
            // at the start folder.
            if (prj.SysEnv.CopyConfigUi == GTYesNo.Yes && prj.SysEnv.ConfigInHome == GTYesNo.Yes &&
                !GTFileUtil.HasWriteAccessToFolder(Path.GetDirectoryName(_configUiHome), logMessages))
                throw new GTValidationException(ErrorCode, "Insufficient rights for file " + _configUiHome);
        }

        /// <summary>
        ///     Copies to ui to user dir and copy ui file if it is empty.
        /// </summary>
        /// <param name="uiFile">The ui file.</param>
        /// <param name="userConfigUiDestination">The user config user destination.</param>
        private static void CopyUiToUserDir(string uiFile, string userConfigUiDestination)
        {
            var userConfigUiDestinationDir = Path.GetDirectoryName(userConfigUiDestination);
            if (!GTFileUtil.DirectoryExists(userConfigUiDestinationDir) && userConfigUiDestinationDir != null)
                Directory.CreateDirectory(userConfigUiDestinationDir);
            TryCopyFile(uiFile, userConfigUiDestination);
        }

        /// <summary>
        /// Returns true only when UserConfigDir is set, the named file exists there and it was
        /// copied to an absent destination. An empty UserConfigDir and an existing destination both
        /// log the skip message and return false, letting OnDo continue to its project search.
        /// </summary>
        private static bool CopyUserUi(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj,
            IGTBaseApp app, string userConfigUiDestination)
        {
            if (!prj.SysEnv.UserConfigDir.IsEmpty())
            {
                var usrConfigUi = app.ResolveSetting(Path.Combine(prj.SysEnv.UserConfigDir, prj.SysEnv.UserConfigUi));

                if (!File.Exists(usrConfigUi))
                {
                    Logger.Info("No ui file found in {0}", usrConfigUi);
                    return false;
                }
                Logger.Info("Found user config.ui {0}", usrConfigUi);

                if (!File.Exists(userConfigUiDestination))
                    return TryCopyFile(usrConfigUi, userConfigUiDestination);
            }
            Logger.Info("Skip copy user config.ui, found config.ui in {0}", userConfigUiDestination);
            return false;
        }

        /// <summary>
        /// Returns the first existing file in this order: the current user folder (only when units
        /// are used), the project folder, the unit folders in reverse order, then the standard
        /// folder. Any exception yields an empty string.
        /// </summary>
        private string SearchAdminUiFile()
        {
            try
            {
                string locationFilter;
                if (GTGlobals.UseUnits())
                {
                    var userPath = Path.Combine(GTAppUtil.GetCurrentUserFolder("parametric"),
                        _adminConfigUiFileName);
                    if (File.Exists(userPath)) return userPath;
                }

                locationFilter = Path.Combine(_projectDir, _adminConfigUiFileName);

                if (File.Exists(locationFilter)) return locationFilter;
                if (GTGlobals.UseUnits())
                {
                    // Reversing the unit folders means the last one listed is checked first.
                    foreach (var unitFolder in GTAppUtil.GetCurrentUnitFolders("parametric").Reverse())
                    {
                        locationFilter = Path.Combine(unitFolder, _adminConfigUiFileName);
                        if (File.Exists(locationFilter)) return locationFilter;
                    }
                    
                }
                locationFilter = Path.Combine(GTAppUtil.GetStandardFolder("parametric"), _adminConfigUiFileName);

                return File.Exists(locationFilter) ? locationFilter : string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same order as SearchAdminUiFile, except that the user folder is tried when HasAdvExtLic
        /// is set rather than when units are used.
        /// </summary>
        private string SearchUserUiFile()
        {
            try
            {
                string locationFilter;
                if (GTGlobals.HasAdvExtLic)
                {
                    var userPath = Path.Combine(GTAppUtil.GetCurrentUserFolder("parametric"),_userConfigUiFileName);
                    if (File.Exists(userPath)) return userPath;
                }

                locationFilter = Path.Combine(_projectDir, _userConfigUiFileName);

                if (File.Exists(locationFilter)) return locationFilter;
                if (GTGlobals.UseUnits())
                {
                    foreach (var unitFolder in GTAppUtil.GetCurrentUnitFolders("parametric").Reverse())
                    {
                        locationFilter = Path.Combine(unitFolder, _userConfigUiFileName);
                        if (File.Exists(locationFilter)) return locationFilter;
                    }
                }
                locationFilter = Path.Combine(GTAppUtil.GetStandardFolder("parametric"),
                    _userConfigUiFileName);

                return File.Exists(locationFilter) ? locationFilter : string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates the destination folder and copies with overwrite enabled; callers check for an
        /// existing destination themselves. On any error it logs the base exception and returns
        /// false instead of throwing.
        /// </summary>
        private static bool TryCopyFile(string adminUi, string adminUiDestination)
        {
            try
            {
                var directoryName = Path.GetDirectoryName(adminUiDestination);
                if (directoryName != null) Directory.CreateDirectory(directoryName);
                File.Copy(adminUi, adminUiDestination, true);
                Logger.Info("Copy ui file from {0} to {1}", adminUi, adminUiDestination);

                return true;
            }
            catch (Exception exc)
            {
                Logger.Error("ERROR: Can not write file {0} to {1}. Reason {2}", adminUi, adminUiDestination,
                    exc.GetBaseException());
                Logger.Debug(exc);
                return false;
            }
        }
    }
}
