/*
 * Prepares the environment for starting the CoCreate modeling application and launches it through
 * a generated batch file. OnDoValidate and OnBeforeDo fill the process environment in layers:
 * application path, system settings, project settings, then database settings for global, unit,
 * computer, user and project scope. OnBeforeDo also writes the start directory into the user's
 * all_data.lsp and runs the pre-start batches. OnDo picks the execution file, preferring a
 * pexstart_doit.bat in the site directory, then the corporate directory, and otherwise
 * SolidDesigner.exe itself. It then writes the start batch and starts the process. _executionDir
 * and _executionFile are shared state: SetExecutionFile or the fallback in OnDo must set them
 * before the batch-writing overload runs.
 */
using App_CED.DApp.CoCreate.Enum;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.License;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

#pragma warning disable ECD005


namespace GARDENOR.Core.DApp.CoCreate
{
    public class GTModelingProcess : GTGenericProcessTask<GTModelingApp, GTTblCedProjectDTO, IGTCedSystemEnvs, GTModelingViewModelHandler,
        GTCedLicenseContext>
    {
        private const string BinNt = "binNT";
        private const string BinX64 = "binx64";
        private const string SolidDesignerExe = "SolidDesigner.exe";
        private const string PexStartBat = "pexstart.bat";
        private const string PexStartDoitBat = "pexstart_doit.bat";
        /// <summary>
        /// Holds an unexpanded environment variable reference; it is expanded with
        /// Environment.ExpandEnvironmentVariables only when the directory has to be created.
        /// </summary>
        private const string TempDir = @"%HOMEDRIVE%\temp";
        /// <summary>
        /// Set by SetExecutionFile, or by the direct-start fallback in OnDo; read when the start
        /// batch is written.
        /// </summary>
        private string _executionDir;
        private string _executionFile;

        protected override void OnDo(GTStartBehavior<GTCedLicenseContext> behavior,
            GTAbstractLicenseContext starterContext, bool delete)
        {
            List<string> wgmLoggingLines = GetWgmLoggingLines();
            // The buffer is 2^16 = 65536 bytes, and the file is written as ASCII in append mode.
            using (TextWriter writer = new StreamWriter(behavior.StartBatchFile, true,
                System.Text.Encoding.ASCII, (int)Math.Pow(2, 16)))
            {
                writer.WriteLine("@echo off");
                foreach (DictionaryEntry item in Process.StartInfo.EnvironmentVariables)
                {
                    writer.WriteLine("set {0}={1}", item.Key, item.Value);
                }

                foreach (string loggingLine in wgmLoggingLines)
                {
                    writer.WriteLine(loggingLine);
                }

                // The /D switch lets cd change the drive as well as the directory.
                writer.WriteLine("cd /D \"" + _executionDir + "\"");
                // In the pexstart branch the arguments are "%*", so the generated batch forwards
                // its own arguments to the called file.
                writer.WriteLine("call \"" + _executionFile + "\" " + Process.StartInfo.Arguments);
            }

            Process.Start(behavior, starterContext, delete);
            // Announces the new process id once Process.Start has returned.
            GTMessenger.Send(new JalleMexStartMessage(behavior.Pid));
        }

        /// <summary>
        /// Sets up the same environment as OnBeforeDo, but records each step in a message list,
        /// which goes to JalleMexLogger under the project id. Any failure is logged and rethrown as
        /// a GTValidationException with code ERR-5 and Error severity.
        /// </summary>
        protected override void OnDoValidate(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj,
            GTModelingApp app)
        {
            ConcurrentBag<string> logMessages =
                [
                    "**********",
                    "\tStart configure modeling process environment"
                ];
            try
            {
                // SDDIR is set from the application path first. SetGlobalEnvs and SetEnvsFromPrj
                // may set it again later, but only when their value is not empty.
                SetEnv("SDDIR", app.AppDefinition.PathName, logMessages);

                // These base-class folder properties are assigned before SetElrotraEnvVariables,
                // which receives ApplicationFolder.
                ProjectDir = prj.Prj.ProjectDir;
                DataFolder = string.Empty;
                ApplicationFolder = "elements_direct";

                SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, ApplicationFolder);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR", prj.SysEnv.UserDir);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR_ESCAPED", app.ResolveSetting(prj.SysEnv.UserDir));

                SetPexEnvs(prj, logMessages);

                AddGlobalAndPrjEnvVariables(prj, logMessages);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                throw new GTValidationException("ERR-5", "Error during validation " + e.Message, GTErrorObject.GTSeverity.Error);
            }
            finally
            {
                logMessages.Add("**********");
                logMessages.Add("\tFinished configure modeling process environment");
                // Runs in the finally block, so the closing banner and the collected messages are
                // handed over on success and on failure alike. The returned value is discarded.
                _ = JalleMexLogger.GetInstance().AddMessage(prj.Prj.Id, JalleMexType.Creo, logMessages);
            }
        }

        /// <summary>
        /// Same environment layering as OnDoValidate, but without logging and with SDDIR set after
        /// the ELROTRA variables. Exceptions are only logged, so the start continues.
        /// </summary>
        public override void OnBeforeDo(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj, GTModelingApp app)
        {
            try
            {
                SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "elements_direct");
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR", prj.SysEnv.UserDir);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR_ESCAPED", app.ResolveSetting(prj.SysEnv.UserDir));
                SetEnv("SDDIR", app.AppDefinition.PathName);
                SetPexEnvs(prj);
                AddGlobalAndPrjEnvVariables(prj);

                // A project user directory takes precedence over the system one. If both resolve
                // to empty, a versioned default under the roaming application-data folder is used
                // and created if missing.
                string userDir = prj.Prj.UserDir.IsEmpty()
                    ? ResolveSetting(prj.SysEnv.UserDir)
                    : ResolveSetting(prj.Prj.UserDir);

                if (userDir.IsEmpty()) userDir = GetDefaultUserDir(prj.Prj.Version);
                if (!Directory.Exists(userDir)) Directory.CreateDirectory(userDir);

                string workDir = prj.Prj.WorkDir.IsEmpty()
                    ? ResolveSetting(prj.SysEnv.WorkDir)
                    : ResolveSetting(prj.Prj.WorkDir);

                // Backslashes are doubled because the path ends up inside a Lisp string literal;
                // for example C:\work becomes C:\\work.
                SetStartUpDir(userDir, workDir.Replace(@"\", @"\\"));
                DoPreStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "elements_direct"),
                    "elements_direct");
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Chooses what to run, prepares the start batch, and starts the process.
        /// GTHasNoValidLicenseException is swallowed, which skips the post-start batches but still
        /// logs the started message. Any other exception propagates.
        /// </summary>
        public override void OnDo(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj, GTModelingApp app)
        {
            prj.SendProgressDetail("Starting CoCreate Modeling");
            try
            {
                SetEnvironmentVariable("GARDENOR_DATA", GTAppUtil.GetDataFolder("elements_direct"));
                SetEnvironmentVariable("GARDENOR_APPS_DIR", GTAppUtil.GetAppsFolder("elements_direct"));
                SetEnvironmentVariable("GARDENOR_CONFIGURATION_DIR", Path.Combine(GTAppUtil.GetRootDir(), "elements_direct", "configuration"));
                // First candidate: pexstart_doit.bat in the site directory, taken relative to the
                // data folder unless it is rooted.
                SetExecutionFile(ResolveSetting(prj.Prj.SiteDir), GTAppUtil.GetDataFolder("elements_direct"));
                if (!File.Exists(_executionFile))
                {
                    // Second candidate: the corporate directory relative to the apps folder. If it
                    // is also missing, the direct-start branch below is used.
                    SetExecutionFile(ResolveSetting(prj.Prj.CorpDir), GTAppUtil.GetAppsFolder("elements_direct"));
                }

                string tmpBatchFolder = GTAppUtil.GetTempFolder();
                string startBatchFile = Path.Combine(tmpBatchFolder, PexStartBat);

                // The old batch is removed because OnDo(behavior) appends to this file.
                if (File.Exists(startBatchFile)) File.Delete(startBatchFile);

                // The expected process name is "SolidDesigner", the executable name without
                // ".exe".
                var behavior = new GTStartBehavior<GTCedLicenseContext>(prj.Prj.Id, prj.LicenseContext, null, startBatchFile,
                    SolidDesignerExe.Replace(".exe", string.Empty), GTAppStates.ModelingFound, string.Empty, prj.SendProgressDetail);

                if (!File.Exists(_executionFile))
                {
                    _executionFile = app.GetExecutionFile();
                    _executionDir = app.GetExecutionDir();
                    // Starts SolidDesigner from binNT when that folder exists under the execution
                    // directory, otherwise from binx64.
                    string message = Directory.Exists(Path.Combine(_executionDir, BinNt))
                        ? Path.Combine(app.GetExecutionDir(), BinNt, SolidDesignerExe)
                        : Path.Combine(app.GetExecutionDir(), BinX64, SolidDesignerExe);

                    // Example result: -e SDLANG=german "<dir>\binx64\SolidDesigner.exe" -melshost
                    // "<server>" -restart 0 -title "<title>".
                    Process.StartInfo.Arguments = string.Format("-e SDLANG={0} ", prj.Prj.GetLangInEnglish()) + '"' +
                                           message + '"' +
                                           string.Format(" -melshost \"{0}\" -restart 0 -title \"{1}\"", prj.Prj.LicServer, app.AppDefinition.Title);
                }
                else
                {
                    // The pexstart_doit.bat path goes into the generated batch only as a REM line.
                    // OnDo(behavior) later appends the actual call.
                    string programmeName = "REM " + _executionFile;
                    string logFileName = Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.LogfileName).Replace("\\", "\\\\");
                    string projectFolder = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "elements_direct");
                    string standardFolder = GTAppUtil.GetStandardFolder("elements_direct");
                    // Unit folders are passed only when units are in use, and the user folder only
                    // with the advanced extension licence; otherwise empty values are passed.
                    IList<string> unitFolders = GTGlobals.UseUnits() ? [.. GTAppUtil.GetCurrentUnitFolders("elements_direct")] : new List<string>(0);
                    string userFolder = GTGlobals.HasAdvExtLic ? GTAppUtil.GetCurrentUserFolder("elements_direct") : string.Empty;

                    WriteBatchFile(false, _executionDir, startBatchFile, programmeName, logFileName, projectFolder, standardFolder,
                        unitFolders, userFolder, string.Empty, "Creo Elements/Direct Modeling");

                    Process.StartInfo.Arguments = "%*";
                }

                OnDo(behavior, prj.StarterLicenseContext, false);
                DoPostStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "elements_direct"),
                        "elements_direct");
            }
            catch (GTHasNoValidLicenseException) { }
            Logger.Info("CoCreate Modeling started");
        }

        /// <summary>
        /// Applies database environment settings in a fixed order: global, each current unit, this
        /// computer, this user, then this project. Each layer is applied after the one before it,
        /// and every value goes through SetEnv.
        /// </summary>
        private void AddGlobalAndPrjEnvVariables(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj,
            ConcurrentBag<string> logMessages = null)
        {
            IEnumerable<GTTblSystemEnvAddDto> envSettings = GTDataBase.GetInstance().GetEnvSettings(1);
            foreach (GTTblSystemEnvAddDto envSetting in envSettings)
            {
                SetEnv(envSetting.TxtParam, envSetting.TxtParamValue, logMessages);
            }

            if (GTGlobals.UseUnits())
            {
                foreach (GTTreeViewUnitItemDto unit in GTGlobals.CurrentUnits)
                {
                    var unitBasedConfigs = GTDataBase.GetInstance().GetEnvSettingsForUnit(unit.Unit.IntId).ToList();
                    foreach (GTTblSystemEnvAddDto envSetting in unitBasedConfigs)
                    {
                        SetEnv(envSetting.TxtParam, envSetting.TxtParamValue, logMessages);
                    }
                }
            }

            IEnumerable<GTTblSystemEnvAddDto> pcEnvSettings =
                GTDataBase.GetInstance().GetEnvSettingsForComputer(Environment.MachineName);

            foreach (GTTblSystemEnvAddDto envSetting in pcEnvSettings)
            {
                SetEnv(envSetting.TxtParam, envSetting.TxtParamValue, logMessages);
            }

            IEnumerable<GTTblSystemEnvAddDto> userEnvSettings = GTDataBase.GetInstance().GetEnvSettingsForUser(GTAppUtil.GetUserName());
            foreach (GTTblSystemEnvAddDto envSetting in userEnvSettings)
            {
                SetEnv(envSetting.TxtParam, envSetting.TxtParamValue, logMessages);
            }

            IEnumerable<GTTblProjectEnvAddDto> prjEnvSettings =
                GTDataBase.GetInstance().GetPrjEnvSettings(prj.Prj.Id, typeof(GTModelingProject));
            foreach (GTTblProjectEnvAddDto envSetting in prjEnvSettings)
            {
                SetEnv(envSetting.TxtParam, envSetting.TxtParamValue, logMessages);
            }
        }

        /// <summary>
        /// Runs only when pexstart.bat exists and contains the marker line. It writes that line and
        /// every line after it to _executionFile; for example [a, b, marker, c] yields [marker, c].
        /// Any other content already in that file is replaced.
        /// </summary>
        private void CheckPexstartBat(string filePath)
        {
            if (!File.Exists(filePath)) return;
            string[] lines = File.ReadAllLines(filePath);
            if (!Array.Exists(lines, x => x.Contains("ab hier nichts mehr aendern !!!")))
                return;

            List<string> newFile = lines
                .SkipWhile(x => !x.Contains("ab hier nichts mehr aendern !!!")).ToList();

            File.WriteAllLines(_executionFile, newFile);
        }

        /// <summary>
        /// Uses the third space-separated word of the version's display name. For "A B 20.1" the
        /// folder is "20.1.xx". With fewer than three words the folder is ".xx".
        /// </summary>
        private string GetDefaultUserDir(GTCedVersion version)
        {
            string versionString = version.GetDisplayNameAttribute();
            string ver = versionString.Split(' ').Length < 3 ? string.Empty : versionString.Split(' ')[2];

            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "INNEO", "PowerExtensions", ver + '.' + "xx");
        }

        /// <summary>
        /// An empty key or one containing "System" gives the first word of the current UI culture's
        /// English name, lowercased; for example "German (Germany)" gives "german".
        /// </summary>
        private string GetLangInEnglish(string langKey)
        {
            if (langKey.IsEmpty() || langKey.Contains("System")) return CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0].ToLower();

            // "Ced_Lang_French" becomes "french"; any other key is returned unchanged.
            return langKey.StartsWith("Ced_Lang_") ? langKey.Replace("Ced_Lang_", "").ToLower() : langKey;
        }

        /// <summary>
        /// Reads pexstart.bat next to _executionFile, so _executionFile must already be set. It
        /// returns the lines from the first line starting with ":# WGM Logging" up to, but not
        /// including, the first end-marker line. The result is empty when the file or the start
        /// line is missing.
        /// </summary>
        private List<string> GetWgmLoggingLines()
        {
            string pexStartBat = _executionFile.Replace(PexStartDoitBat, PexStartBat);
            if (!File.Exists(pexStartBat)) return new List<string>(0);

            string[] lines = File.ReadAllLines(pexStartBat);
            List<string> wgmLoggingLines = lines.SkipWhile(x => !x.StartsWith(":# WGM Logging"))
                .TakeWhile(x => !x.Contains("bis hierher konfigurieren")).ToList();

            return wgmLoggingLines;
        }

        private void SetEnv(string key, string value, ConcurrentBag<string> logMessages = null)
        {
            // An empty value is skipped, so an earlier value for the same key is not replaced by
            // it.
            if (value.IsEmpty()) return;
            SetEnvironmentVariable(key, ResolveSetting(value), logMessages);
        }

        /// <summary>
        /// Corporate and site directories are rooted paths used as given, or else are combined
        /// under the apps and data folders. Their variables and the Configure calls happen only
        /// when the project sets them.
        /// </summary>
        private void SetEnvsFromPrj(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj,
            ConcurrentBag<string> logMessages = null)
        {
            string curCorpDir = ResolveSetting(prj.Prj.CorpDir);
            string corpDir = !prj.Prj.CorpDir.IsEmpty() && Path.IsPathRooted(curCorpDir)
                ? curCorpDir
                : Path.Combine(GTAppUtil.GetAppsFolder("elements_direct"), prj.Prj.CorpDir ?? string.Empty);


            if (!prj.Prj.CorpDir.IsEmpty())
            {
                SetEnv("SDCORPCUSTOMIZEDIR", corpDir, logMessages);
                SetEnv("POWERXCORPDIR", corpDir, logMessages);
                Configure(corpDir, Path.Combine(corpDir, PexStartBat));
            }


            string curSiteDir = ResolveSetting(prj.Prj.SiteDir);
            string siteDir = !prj.Prj.SiteDir.IsEmpty() && Path.IsPathRooted(curSiteDir)
                ? curSiteDir
                : Path.Combine(GTAppUtil.GetDataFolder("elements_direct"), prj.Prj.SiteDir ?? string.Empty);

            if (!prj.Prj.SiteDir.IsEmpty())
            {
                SetEnv("SDSITECUSTOMIZEDIR", siteDir, logMessages);
                SetEnv("STARTUPKITDIR", siteDir, logMessages);

                Configure(siteDir, Path.Combine(siteDir, PexStartBat));
            }

            SetEnv("SDPROJECTDIRHOME", prj.Prj.WorkDir, logMessages);
            SetEnv("SDUSERCUSTOMIZEDIR", prj.Prj.UserDir, logMessages);
            SetEnv("MELSSRV", prj.Prj.LicServer, logMessages);
            SetEnv("JAVA_HOME", prj.Prj.JavaHome, logMessages);
            SetEnv("LANG", GetLangInEnglish(prj.Prj.Lang), logMessages);

            // Only a project with version Path overrides SDDIR with its own install directory.
            if (prj.Prj.Version == GTCedVersion.Path)
                SetEnv("SDDIR", prj.Prj.InstallDir, logMessages);
        }

        /// <summary>
        /// Builds the pexstart_doit.bat path from a rooted directory, or from one relative to
        /// rootDir. If that file is missing but pexstart.bat exists there, CheckPexstartBat
        /// generates it from pexstart.bat.
        /// </summary>
        private void SetExecutionFile(string execDir, string rootDir)
        {
            _executionDir = !execDir.IsEmpty() && Path.IsPathRooted(execDir)
                ? execDir
                : Path.Combine(rootDir, execDir ?? string.Empty);

            _executionFile = Path.Combine(_executionDir, PexStartDoitBat);

            if (!File.Exists(_executionFile) && File.Exists(_executionFile.Replace(PexStartDoitBat, PexStartBat)))
                CheckPexstartBat(_executionFile.Replace(PexStartDoitBat, PexStartBat));
        }

        /// <summary>
        /// System-level values; SetPexEnvs applies them before the project values from
        /// SetEnvsFromPrj.
        /// </summary>
        private void SetGlobalEnvs(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj,
            ConcurrentBag<string> logMessages = null)
        {
            // The two flags are set to "1" only when the system setting is No; otherwise they are
            // not set here.
            if (prj.SysEnv.StoreLayoutFile == GTYesNo.No)
                SetEnv("SDDONTSTOREUILAYOUTFILES", "1", logMessages);

            if (prj.SysEnv.AllowInteraction == GTYesNo.No)
                SetEnv("SDDISALLOWINTERACTIVECUSTOMIZATION", "1", logMessages);

            SetEnv("HPGL_PLOTTEN", prj.SysEnv.HpglPlotten == 0 ? "0" : "1", logMessages);

            // An empty server list defaults to "localhost,mels", and semicolons become commas:
            // "a;b" becomes "a,b".
            string lic = prj.SysEnv.LicenseServer.IsEmpty() ? "localhost,mels" : prj.SysEnv.LicenseServer.Replace(";", ",");
            SetEnv("MELSSRV", lic, logMessages);

            SetEnv("LANG", GetLangInEnglish(prj.SysEnv.Lang), logMessages);
            SetEnv("SDDIR", prj.SysEnv.InstallDir, logMessages);
            SetEnv("JAVA_HOME", prj.SysEnv.JavaHome, logMessages);

            string userDir = prj.SysEnv.UserDir.IsEmpty()
                ? GetDefaultUserDir(prj.Prj.Version)
                : prj.SysEnv.UserDir;
            SetEnv("SDUSERCUSTOMIZEDIR", userDir, logMessages);

            SetEnv("SDPROJECTDIRHOME", prj.SysEnv.WorkDir, logMessages);
        }

        private void SetPdmEnvVariables(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj,
            ConcurrentBag<string> logMessages = null)
        {
            if (prj.Prj.UsePdm is GTCedPdm.Both or GTCedPdm.MM ||
                (prj.Prj.UsePdm == GTCedPdm.Inherit && prj.SysEnv.UsePdm is GTCedPdm.Both or GTCedPdm.MM))
            {
                SetEnvironmentVariable("WMDT_PROFILE", prj.Prj.WmdtProfile.IsEmpty()
                    ? prj.SysEnv.WmdtProfile : prj.Prj.WmdtProfile, logMessages);

                SetEnvironmentVariable("WMDT_DIR", prj.Prj.WmdtDir.IsEmpty()
                    ? prj.SysEnv.WmdtDir : prj.Prj.WmdtDir, logMessages);

                SetEnvironmentVariable("WMDT_DIR_CUSTOM", prj.Prj.WmdtDirCustom.IsEmpty()
                    ? prj.SysEnv.WmdtDirCustom : prj.Prj.WmdtDirCustom, logMessages);
            }

            if (prj.Prj.UsePdm is GTCedPdm.Both or GTCedPdm.WGM ||
                (prj.Prj.UsePdm == GTCedPdm.Inherit && prj.SysEnv.UsePdm is GTCedPdm.Both or GTCedPdm.WGM))
            {
                string wgmHome = prj.Prj.WgmHome.IsEmpty() ? prj.SysEnv.WgmHome : prj.Prj.WgmHome;
                SetEnvironmentVariable("WGM_HOME", wgmHome, logMessages);
                string oldPath = Environment.GetEnvironmentVariable("PATH");
                SetEnvironmentVariable("PATH", wgmHome + ';' + oldPath, logMessages);
            }
        }

        private void SetPexEnvs(IGTBasicProject<GTTblCedProjectDTO, IGTCedSystemEnvs, GTCedLicenseContext> prj,
            ConcurrentBag<string> logMessages = null)
        {
            SetEnv("POWERXCOPY", "0", logMessages);
            SetEnv("POWERX_DEBUGOUTPUT", @"%POWERXTMP%\_ccmtrace.txt", logMessages);
            SetEnv("POWERXTMP", TempDir, logMessages);

            // The raw string with the variable reference is checked, while the expanded path is
            // created.
            if (!GTFileUtil.DirectoryExists(TempDir)) Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(TempDir));

            SetGlobalEnvs(prj, logMessages);

            SetEnvsFromPrj(prj, logMessages);

            // The TS Pro variables apply when the project says Yes, or says Inherit and the system
            // says Yes. A non-empty project value is preferred over the system one.
            if (prj.Prj.UseTsPro == GTYesNo.Yes ||
                (prj.Prj.UseTsPro == GTYesNo.Inherit && prj.SysEnv.UseTsPro == GTYesNo.Yes))
            {
                SetEnv("TSPRODIR", prj.Prj.TsProDir.IsEmpty() ? prj.SysEnv.TsProDir : prj.Prj.TsProDir, logMessages);
                SetEnv("SOLIDPOWER_PARTS", prj.Prj.SolidPowerParts.IsEmpty() ? prj.SysEnv.SolidPowerParts : prj.Prj.SolidPowerParts, logMessages);
            }
        }

        /// <summary>
        /// Stores the start directory as a STARTUPDIR persistent-data entry in all_data.lsp in the
        /// user directory. Errors are logged and not rethrown.
        /// </summary>
        private void SetStartUpDir(string userDir, string workDir)
        {
            Logger.Info("Set modeling STARTUPDIR to {0}", workDir);
            string path = Path.Combine(userDir, "all_data.lsp");
            try
            {
                if (File.Exists(path))
                {
                    var lines = File.ReadAllLines(path);
                    var iniLine = Array.Find(lines, x => x.Contains(":key \"STARTUPDIR\""));
                    // If the key is missing, a new persistent-data block is appended after the
                    // existing content.
                    if (iniLine.IsEmpty())
                    {
                        string all = string.Join("\n", lines);
                        all += "\n(persistent-data\n :key \"STARTUPDIR\"\n" + " :value \""
                                                                           + workDir + "\")";
                        File.WriteAllText(path, all);
                        return;
                    }

                    // The line after the key line is taken as its :value line and replaced as a
                    // whole.
                    int index = lines.ToList().IndexOf(iniLine);
                    string oldLine = lines[index + 1];
                    lines[index + 1] = oldLine.Replace(oldLine, " :value \"" + workDir + "\")");
                    File.WriteAllLines(path, lines);
                }
                else
                {
                    // A new file gets the package and module header before the entry.
                    string filecontent = "(in-package :mei)\n(persistent-data-module \"ALL\")\n(persistent-data\n :key \"STARTUPDIR\"\n" +
                                         " :value \"" + workDir + "\")";
                    File.WriteAllText(path, filecontent);
                }
            }
            catch (Exception e)
            {
                Logger.Info("Setting modeling STARTUPDIR to {0} failed.", workDir);
                Logger.Error(e);
            }
        }
    }
}
