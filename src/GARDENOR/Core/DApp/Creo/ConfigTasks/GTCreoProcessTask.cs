/*
 * Prepares and launches a Creo session for a project by building the child process environment,
 * choosing a psf start key and deriving license servers and features from it. OnDoValidate
 * resolves folders and environment variables, filters the project's psf keys, reads the chosen psf
 * file into _psfKeySettings and requests licenses. OnBeforeDo then merges selectable features into
 * the license line, sets the language and trail folder, and runs the pre-start batches. OnDo
 * writes a start batch file and either starts Creo or, for a worker, only leaves that batch
 * behind. The psf settings read during validation are shared state; OnDo re-reads them only when
 * none are present.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Api.Enums.ELROTRA;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.License;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DB.Model;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Messages;
using GARDENOR.Shared.Util;
using JetBrains.Annotations;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.DB.Model;
using Shared.Messages.Impl;
using Shared.Util;
using Database.Model.Templates.System;
using Database.Model.System;
using CreoApp.Database;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    /// <summary>
    /// Creo-specific process task; the generic base class supplies Process, SetEnvironmentVariable,
    /// the batch helpers and the folder properties that are set here.
    /// </summary>
    public class GTCreoProcessTask : GTGenericProcessTask<GTCreoApp, GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext>
    {
        #region Constants and Statics

        /// <summary>
        /// Used both as the environment variable name that receives the license servers and as the
        /// psf key that holds the servers when no default server is configured.
        /// </summary>
        private const string PtcDLicenseFile = "PTC_D_LICENSE_FILE";

        public GTCreoProcessTask() { }

        #endregion

        #region Privates and Protecteds

        /// <summary>
        /// Holds name/value pairs from the last psf file read, storing only the value written in
        /// the file and not the value merged with the existing environment. It is cleared on every
        /// read, so it reflects just one psf file at a time.
        /// </summary>
        private readonly Dictionary<string, string> _psfKeySettings = new Dictionary<string, string>();
        /// <summary>
        /// Records, case-insensitively, the value each appended or prepended variable had before
        /// any psf file touched it. A null value means the variable did not exist, and the next
        /// read removes it again.
        /// </summary>
        private readonly Dictionary<string, string> _envBeforePsf = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Name of the license variable taken from the app definition in OnDoValidate; every lookup
        /// of the license line in _psfKeySettings uses it.
        /// </summary>
        private string _licenseKey;
        /// <summary>
        /// Unmodified license line from the last psf read, so AddFeaturesFromSelectables can start
        /// from it again on every call.
        /// </summary>
        private string _origLicEntry;

        /// <summary>
        /// Relies on a psf file having been read earlier, because AddFeaturesFromSelectables needs
        /// _licenseKey and _origLicEntry. Any exception is logged by the outer catch, and the steps
        /// after the failing one are skipped.
        /// </summary>
        public override void OnBeforeDo(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            try
            {
                if (!GTFileUtil.DirectoryExists(app.WorkingDir))
                    Directory.CreateDirectory(app.WorkingDir);

                AddFeaturesFromSelectables(app);

                // In debug mode the process starts in the log config folder rather than the
                // working directory, matching the workingDir choice in OnDo.
                Process.StartInfo.WorkingDirectory = prj.IsDebug ? LogConfigDir : app.WorkingDir;

                OnBeforeDo();

                // A language id of "0" or empty keeps the launcher's own language. Both variables
                // are cleared first and then restored from this process's environment, so Creo
                // receives whatever PRO_LANG and LANG the launcher itself was started with, if
                // any.
                if (prj.Prj.TxtLangId == "0" || string.IsNullOrEmpty(prj.Prj.TxtLangId))
                {
                    Logger.Info("Ignore creo lang settings.");
                    SetEnvironmentVariable("PRO_LANG", string.Empty);
                    SetEnvironmentVariable("LANG", string.Empty);
                    var creoLang = Environment.GetEnvironmentVariable("PRO_LANG");
                    if (!creoLang.IsEmpty()) SetEnvironmentVariable("PRO_LANG", creoLang);
                    var lang = Environment.GetEnvironmentVariable("LANG");
                    if (!lang.IsEmpty()) SetEnvironmentVariable("LANG", lang);

                }
                else if (prj.Prj.TxtLangId == "1" || prj.Prj.TxtLangId == "0" || string.IsNullOrEmpty(prj.Prj.TxtLangId))
                {
                    Logger.Info("Setting Creo language to system language.");
                    // Maps the UI culture to a Creo language; for example, a German UI gives
                    // "deu", and the first GTCreoLangId whose ISO code contains "deu" is used.
                    var creoLang = FindProeLang(System.Globalization.CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName);
                    Logger.Info("Setting Creo language to {0}.", creoLang);
                    SetEnvironmentVariable("PRO_LANG", creoLang);
                    SetEnvironmentVariable("LANG", creoLang);
                }
                else
                {
                    // Parses the id case-insensitively as a name or a numeric value; an unknown
                    // value throws here and the outer catch skips all remaining setup.
                    var langId = (GTCreoLangId)Enum.Parse(typeof(GTCreoLangId), prj.Prj.TxtLangId, true);

                    Logger.Info("Setting Creo language to {0}.", langId.GetDisplayNameAttribute());
                    SetEnvironmentVariable("PRO_LANG", langId.GetStringAttribute());
                    SetEnvironmentVariable("LANG", langId.GetStringAttribute());
                }

                SetEnvsFromPrj(prj.Prj);
                SetEnvsUserAlias();
                SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "parametric");
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR", prj.SysEnv.UserConfigDir);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR_ESCAPED", app.ResolveSetting(prj.SysEnv.UserConfigDir));
                SetCreoEnvVariables(prj, app);
                AddGlobalAndProjectEnvVariables(prj.Prj.IntProjectId, prj, app);

                // Runs after every variable above is set, so references between them can be
                // resolved against the complete set.
                ResolveEnvVariables();

                var trailDir = CalculateTrailDir(prj, app);

                // Has to run before the trail files are deleted below, because it copies
                // trail.txt.1 away first.
                BackupTrailFile(trailDir);

                Logger.Info("Using Trail Dir {0}", trailDir);

                try
                {
                    if (GTFileUtil.DirectoryExists(trailDir))
                    {
                        // Removes the numbered trail files and trail.txt so the new session starts
                        // a fresh trail; failures are only logged and do not stop the start.
                        Array.ForEach(Directory.GetFiles(trailDir, "trail.txt.*"), File.Delete);
                        File.Delete(Path.Combine(trailDir, "trail.txt"));
                    }
                    else
                    {
                        Directory.CreateDirectory(trailDir);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }

                // Project-folder pre-start batches run last, after the environment and trail
                // folder are in their final state.
                DoPreStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), "parametric", prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes);

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Keeps two older trail generations in trailold: trail1.txt is copied over trail2.txt,
        /// then trail.txt.1 is copied over trail1.txt. That order keeps the oldest copy from being
        /// overwritten before it has been moved.
        /// </summary>
        private void BackupTrailFile(string trailDir)
        {
            var trailFolder = Path.Combine(trailDir, "trailold");
            var trail2 = Path.Combine(trailFolder, "trail2.txt");
            var trail1 = Path.Combine(trailFolder, "trail1.txt");
            var origTrail = Path.Combine(trailDir, "trail.txt.1");

            try
            {
                // Each copy has its own try block, so a failure to copy one file does not prevent
                // the other from being backed up.
                if (!GTFileUtil.DirectoryExists(trailFolder)) Directory.CreateDirectory(trailFolder);

                try
                {
                    if (File.Exists(trail1)) File.Copy(trail1, trail2, true);
                }
                catch (Exception ex)
                {
                    Logger.Debug(ex);
                    Logger.Info("Can not backup trail file {0}", trail1);
                }

                try
                {
                    if (File.Exists(origTrail)) File.Copy(origTrail, trail1, true);
                }
                catch (Exception ex)
                {
                    Logger.Debug(ex);
                    Logger.Info("Can not backup trail file {0}", origTrail);
                }
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }

        /// <summary>
        /// An empty TrailDir setting falls back to the working directory; otherwise the setting is
        /// resolved before use.
        /// </summary>
        private string CalculateTrailDir(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            return prj.SysEnv.TrailDir.IsEmpty() ? app.WorkingDir : ResolveSetting(prj.SysEnv.TrailDir);
        }


        /// <summary>
        /// Must run after ReadPsfFile, since it checks the license line that call stored. A missing
        /// or empty line throws ERR-L1. In education mode the line must also pass the education
        /// license check, or a fatal ERR-L1 is thrown.
        /// </summary>
        private void CheckPsfFile(GTCreoLicenseContext licContext, string psf, [CanBeNull] ConcurrentBag<string> logMessages)
        {
            if (!_psfKeySettings.ContainsKey(_licenseKey))
            {
                logMessages?.Add("No license in psf key " + psf);
                throw new GTValidationException("ERR-L1", "No license in psf key " + psf);
            }

            var val = _psfKeySettings[_licenseKey];

            if (val.IsEmpty())
            {
                logMessages?.Add("No license in psf key " + psf);
                throw new GTValidationException("ERR-L1", "No license in psf key " + psf);
            }

            // Outside education mode, a non-empty license line is all that is checked.
            if (!GTGlobals.AppStatus.Contains(GTAppStates.Education))
                return;

            licContext.InitEducationMode(val);
            if (licContext.CheckEducationLicenseContext())
                return;
            var errMsg = "Only education or homework licenses allowed in psf key " + psf;
            logMessages?.Add(errMsg);
            throw new GTValidationException("ERR-L1", errMsg, GTErrorObject.GTSeverity.Fatal);
        }

        /// <summary>
        /// For each active psf key with a name, finds its file and requests license servers from
        /// it; a key whose file cannot be found, or whose processing throws, is marked inactive.
        /// Each RequestLicServer call re-reads a psf file and replaces _psfKeySettings, so
        /// afterwards those settings belong to the last key processed.
        /// </summary>
        private void FilterPsfFileList(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app, ConcurrentBag<string> logMessages)
        {
            var psfkeyList = ((GTCreoProject)prj).PsfKeyList;

            foreach (var psfKey in psfkeyList.Where(psfKey => psfKey?.Active == true && !psfKey.PsfKey.IsEmpty()))
            {
                try
                {
                    // Without key syncing, the Creo bin folder is checked first; with syncing, the
                    // project folder is checked first.
                    if (prj.Prj.ElrotraSyncProekeys != GTYesNo.Yes && File.Exists(app.AppDefinition.GetPsfFile(psfKey.PsfKey)))
                    {
                        RequestLicServer(app.AppDefinition.GetPsfFile(psfKey.PsfKey), prj, app, logMessages);
                        logMessages.Add("\tUse Creo startkey " + psfKey.PsfKey + " from Creo bin folder");
                    }
                    else if (prj.Prj.ElrotraSyncProekeys == GTYesNo.Yes && File.Exists(Path.Combine(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), psfKey.PsfKey)))
                    {
                        RequestLicServer(Path.Combine(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), psfKey.PsfKey), prj, app, logMessages);
                        logMessages.Add("\tUse Creo startkey " + psfKey.PsfKey + " from project folder");
                    }
                    else
                    {
                        // Unit folders are searched only when syncing is on. Every matching unit
                        // folder gets a license request, and a match in any of them skips the
                        // standard and bin folder checks.
                        if (GTGlobals.UseUnits())
                        {
                            var useUnitKey = false;
                            foreach (var unitFolder in GTAppUtil.GetCurrentUnitFolders("parametric").Where(unitFolder => prj.Prj.ElrotraSyncProekeys == GTYesNo.Yes && File.Exists(Path.Combine(unitFolder, psfKey.PsfKey))))
                            {
                                RequestLicServer(Path.Combine(unitFolder, psfKey.PsfKey), prj, app, logMessages);
                                logMessages.Add("\tUse Creo startkey " + psfKey.PsfKey + " from unit folder");
                                useUnitKey = true;
                            }

                            if (useUnitKey)
                            {
                                continue;
                            }
                        }

                        // Last fallbacks: the standard folder when syncing is on, then the Creo
                        // bin folder; if neither has the file, the key is deactivated.
                        if (prj.Prj.ElrotraSyncProekeys == GTYesNo.Yes && File.Exists(Path.Combine(GTAppUtil.GetStandardFolder("parametric"), psfKey.PsfKey)))
                        {
                            RequestLicServer(Path.Combine(GTAppUtil.GetStandardFolder("parametric"), psfKey.PsfKey), prj, app, logMessages);
                            logMessages.Add("\tUse Creo startkey " + psfKey.PsfKey + " from standard folder");
                        }
                        else if (File.Exists(app.AppDefinition.GetPsfFile(psfKey.PsfKey)))
                        {
                            RequestLicServer(app.AppDefinition.GetPsfFile(psfKey.PsfKey), prj, app, logMessages);
                            logMessages.Add("\tUse Creo startkey " + psfKey.PsfKey + " from Creo bin folder");
                        }
                        else
                        {
                            logMessages.Add("\tCan not find Creo startkey " + psfKey.PsfKey);
                            psfKey.Active = false;
                        }
                    }
                }
                catch
                {
                    logMessages.Add("\tCreo startkey not valid " + psfKey.PsfKey);
                    psfKey.Active = false;
                }
            }
        }

        /// <summary>
        /// Returns the Creo language string of the first GTCreoLangId whose ISO three-letter code
        /// contains the given name. When none matches, First throws and English is used instead.
        /// </summary>
        private static string FindProeLang(string threeLetterIsoLanguageName)
        {
            var langList = Enum.GetValues(typeof(GTCreoLangId));
            string creoLang;
            try
            {
                creoLang = langList.Cast<GTCreoLangId>().First(val => val.GetIsoThreeLetterCode().Contains(threeLetterIsoLanguageName)).GetStringAttribute();
            }
            catch
            {
                creoLang = GTCreoLangId.English.GetStringAttribute();
            }
            return creoLang;
        }

        /// <summary>
        /// Returns the full path of the psf file to use, or an empty string when no key is
        /// configured. The project key takes precedence over the system standard key.
        /// </summary>
        private static string GetPsfKey(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            if (prj.Prj.TxtProeKey.IsEmpty() && prj.SysEnv.ProeStdKey.IsEmpty() && ((GTCreoProject)prj).PsfKeyList.Count == 0)
                return string.Empty;

            var psf = prj.Prj.TxtProeKey.IsEmpty() ? app.ResolveSetting(prj.SysEnv.ProeStdKey) : app.ResolveSetting(prj.Prj.TxtProeKey);

            var psfKeyList = ((GTCreoProject)prj).PsfKeyList;
            // With no key resolved or with several keys available, the user's saved "txtProeKey"
            // customization selects a key by KeyId. If the customization or the key is missing,
            // the exception is swallowed and psf stays as it was.
            if (psf.IsEmpty() || psfKeyList.Count > 1)
            {
                try
                {
                    var customPsfKeyList = GTGlobals.UserCustomization.GetCustomizations(prj.Prj.IntProjectId);
                    var customContent = customPsfKeyList.First(x => x.Key == "txtProeKey");
                    var curKey = psfKeyList.First(x => x.KeyId == long.Parse(customContent.Value));
                    if (!string.Equals(psf, curKey.PsfKey, StringComparison.OrdinalIgnoreCase))
                    {
                        psf = curKey.PsfKey;
                        ((GTCreoProject)prj).SetPsfKeyInModel(curKey);
                    }
                }
                catch { }
            }

            if (psf.IsEmpty())
                return string.Empty;

            // With syncing on, a copy in the project folder takes precedence; otherwise the path
            // points into the Creo bin folder.
            var path = (prj.Prj.ElrotraSyncProekeys == GTYesNo.Yes && File.Exists(Path.Combine(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), psf))) ? Path.Combine(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), psf) : app.AppDefinition.GetPsfFile(psf);
            // When the project has a key list, the result must exist on disk and its name must
            // appear in that list, or an empty string is returned.
            if (psfKeyList.Count > 0)
            {
                if (!File.Exists(path))
                    return string.Empty;

                try
                {
                    if (psfKeyList.Select(x => x.PsfKey).Contains(Path.GetFileName(psf))) return path;
                    return string.Empty;
                }
                catch
                {
                    return string.Empty;
                }
            }
            return path;

        }

        /// <summary>
        /// Applies every "ENV=" line of the psf file to the process start info and records each
        /// name/value in _psfKeySettings. The psf file must define the license key, because
        /// _origLicEntry is read from it at the end.
        /// </summary>
        private void ReadPsfFile(string psfFile, [CanBeNull] ConcurrentBag<string> logMessages)
        {
            logMessages?.Add("Start analyzing psf key " + psfFile);

            // Start from an empty settings set and restore the values appended variables had
            // before any psf file changed them.
            _psfKeySettings.Clear();
            // Undoes the appends and prepends made by an earlier psf read. Without this, reading
            // several keys one after another in FilterPsfFileList would stack their values onto
            // the same variables.
            foreach (var entry in _envBeforePsf)
            {
                if (entry.Value == null) Process.StartInfo.EnvironmentVariables.Remove(entry.Key);
                else Process.StartInfo.EnvironmentVariables[entry.Key] = entry.Value;
            }


            foreach (var psfVar in ReadPsfFile(psfFile).Where(line => line.StartsWith("ENV=")).Select(line => line.Substring(4)))
            {
                string val;
                string[] envVar;
                // "+=" appends after the current value; for example, PATH "C:\x" with
                // "ENV=PATH+=C:\y" becomes "C:\x;C:\y". Only the original value is recorded, the
                // first time a variable is touched.
                if (psfVar.Contains("+="))
                {
                    envVar = psfVar.Split(new[] { "+=" }, StringSplitOptions.RemoveEmptyEntries);
                    if (!_envBeforePsf.ContainsKey(envVar[0])) _envBeforePsf[envVar[0]] = Process.StartInfo.EnvironmentVariables[envVar[0]];
                    var psfval = envVar.Length == 1 ? string.Empty : envVar[1].Trim();
                    val = (Process.StartInfo.EnvironmentVariables[envVar[0]] == null) ? psfval : Process.StartInfo.EnvironmentVariables[envVar[0]] + ";" + psfval;
                    _psfKeySettings[envVar[0]] = psfval;
                }
                else if (psfVar.Contains("-="))
                {
                    envVar = psfVar.Split(new[] { "-=" }, StringSplitOptions.RemoveEmptyEntries);
                    if (!_envBeforePsf.ContainsKey(envVar[0])) _envBeforePsf[envVar[0]] = Process.StartInfo.EnvironmentVariables[envVar[0]];
                    var psfval = envVar.Length == 1 ? string.Empty : envVar[1].Trim();
                    val = (Process.StartInfo.EnvironmentVariables[envVar[0]] == null) ? psfval : psfval + ";" + Process.StartInfo.EnvironmentVariables[envVar[0]];
                    _psfKeySettings[envVar[0]] = psfval;
                }
                else
                {
                    // A plain "=" replaces the value outright, and a line without a value yields
                    // an empty string.
                    envVar = psfVar.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    var psfval = envVar.Length == 1 ? string.Empty : envVar[1].Trim();
                    val = psfval;
                    _psfKeySettings[envVar[0]] = psfval;
                }

                logMessages?.Add("\tSet " + envVar[0] + " " + val);
                Process.StartInfo.EnvironmentVariables[envVar[0]] = val;
            }

            _origLicEntry = _psfKeySettings[_licenseKey];

            logMessages?.Add("Finished analyzing psf key");
        }

        /// <summary>
        /// Tries up to 201 times, sleeping 10 ms after each failure (about two seconds in all),
        /// because the file may be locked briefly. The last exception is rethrown once retry
        /// reaches 200.
        /// </summary>
        private static IEnumerable<string> ReadPsfFile(string psfFile, int retry = 0)
        {
            try
            {
                return GTFileUtil.ReadNonBlocking(psfFile, System.Text.Encoding.ASCII);
            }
            catch
            {
                Thread.Sleep(10);
                if (retry == 200)
                    throw;
                retry++;
                return ReadPsfFile(psfFile, retry);
            }
        }

        /// <summary>
        /// Builds the license lists from the current psf settings, picks the license servers and
        /// exports them in PTC_D_LICENSE_FILE. If no server results, it throws ERR-L8.
        /// </summary>
        private void RequestLicenses(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app, [CanBeNull] ConcurrentBag<string> logMessages)
        {
            EvaluateLicenseSettings(app);

            ValidateLicSetting(app, prj.Prj.PtcDefaultLicServer, logMessages);

            if (app.LicServers.IsEmpty())
            {
                logMessages?.Add("ERROR: No License server defined.");
                throw new GTValidationException("ERR-L8", "License server is blocked, no license defined.");
            }
            SetEnvironmentVariable(PtcDLicenseFile, app.LicServers, logMessages);
        }

        /// <summary>
        /// Re-reads the given psf file with a throwaway message bag so its lines are not logged
        /// again. It then sends one license context message per ';'-separated server; for example,
        /// two entries produce two messages.
        /// </summary>
        private void RequestLicServer(string psfKey, IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app, ConcurrentBag<string> logMessages)
        {
            ReadPsfFile(psfKey, new ConcurrentBag<string>());
            RequestLicenses(prj, app, logMessages);
            foreach (var licServer in app.LicServers.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                GTMessenger.Send(new GTAddPtcLicenseContextMessage(
                    licServer,
                    app.BaseLics,
                    app.Features,
                    app.AppDefinition.Strategy.GetPfPlStatus(),
                    app.GetLicResFile(),
                    prj.SysEnv.TimeoutFlexServer.AsMilliseconds()
                ));
            }
        }

        /// <summary>
        /// With syncing off, the path is returned unchanged. With syncing on, it searches by file
        /// name in the project folder, then the unit folders in reverse order, then the standard
        /// folder. As a last resort it returns the bin folder path without checking that the file
        /// exists.
        /// </summary>
        private static string SearchPsfKey(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app, string psf)
        {
            if (prj.Prj.ElrotraSyncProekeys != GTYesNo.Yes)
                return psf;

            // A null psf makes Path.GetFileName return null, which throws ERR-6.
            psf = Path.Combine(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), Path.GetFileName(psf) ?? throw new GTValidationException("ERR-6", "Psf key not given"));
            if (File.Exists(psf))
                return psf;

            if (GTGlobals.UseUnits())
            {
                foreach (var unitFolder in GTAppUtil.GetCurrentUnitFolders("parametric").Reverse())
                {
                    psf = Path.Combine(unitFolder, Path.GetFileName(psf));
                    if (File.Exists(psf))
                        return psf;
                }
            }

            psf = Path.Combine(GTAppUtil.GetStandardFolder("parametric"), Path.GetFileName(psf));
            return File.Exists(psf) ? psf : app.AppDefinition.GetPsfFile(Path.GetFileName(psf));
        }

        private void SetCreoEnvVariables(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app, [CanBeNull] ConcurrentBag<string> logMessages = null)
        {
            // Keeps a machine type that is already set in the start info, and defaults to
            // x86e_win64 otherwise; the same value is also exported as MC.
            var mc = Process.StartInfo.EnvironmentVariables["PRO_MACHINE_TYPE"] ?? "x86e_win64";

            if (prj.SysEnv.UseAltPath == GTYesNo.Yes && !prj.SysEnv.AltPath.IsEmpty())
                SetEnvironmentVariable("PTC_CREO_ALT_SETTINGS_PATH", prj.SysEnv.AltPath, logMessages);
            SetEnvironmentVariable("PRO_MACHINE_TYPE", mc, logMessages);
            SetEnvironmentVariable("CREOAPP_DIRECTORY", app.AppDefinition.GetInstallDir(), logMessages);
            SetEnvironmentVariable("MC", mc, logMessages);
            SetEnvironmentVariable("PROE_USER_DIR", prj.Prj.TxtProeUserDir, logMessages);
            SetEnvironmentVariable("PROE_STD_KEY", prj.Prj.TxtProeKey, logMessages);
            SetEnvironmentVariable("PROE_DIR", app.AppDefinition.GetInstallDir(), logMessages);
            SetEnvironmentVariable("CREO_COMMON_FILES", app.AppDefinition.CommonFilesLocation, logMessages);
            SetEnvironmentVariable("PRO_DIRECTORY", app.AppDefinition.CommonFilesLocation, logMessages);
            SetEnvironmentVariable("GARDENOR_TRAIL_DIR", CalculateTrailDir(prj, app), logMessages);
            SetEnvironmentVariable("GARDENOR_PLOT_CONFIG_DIR", prj.SysEnv.PlotConfigDir, logMessages);
            SetEnvironmentVariable("GARDENOR_PLOT_FILE_DIR", prj.SysEnv.PlotFileDir, logMessages);
            SetEnvironmentVariable("GARDENOR_WCSRVNAME", prj.Prj.ElrotraWcSrvName, logMessages);
            SetEnvironmentVariable("GARDENOR_WCCONTEXT", prj.Prj.ElrotraWcContext, logMessages);
            SetEnvironmentVariable("GARDENOR_WCWS", prj.Prj.ElrotraWcWs, logMessages);
            SetEnvironmentVariable("GARDENOR_WCCONTEXTTYPE", ((int)prj.Prj.ElrotraWcContextType).ToString(), logMessages);
            SetEnvironmentVariable("GARDENOR_WCSRVURL", prj.Prj.ElrotraWcSrvUrl, logMessages);
            SetEnvironmentVariable("GARDENOR_USER_LW", prj.SysEnv.StandardSystemEnvs.UserLw, logMessages);
            SetEnvironmentVariable("GARDENOR_NET_LW", prj.SysEnv.StandardSystemEnvs.StoolsLw, logMessages);


            // Default license timeout is 10000 ms. A command-line value is accepted only between
            // 1000 and 60000, so "500" or an unparsable value (parsed as 0) keeps 10000, while
            // "30000" is used.
            var licTimeout = 10000;

            if (GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:licTimeout"))
            {
                int timeout;
                int.TryParse(GTAbstractGlobals.CmdArgs["gardenor:licTimeout"], out timeout);
                licTimeout = timeout is < 1000 or > 60000 ? licTimeout : timeout;
            }

            SetEnvironmentVariable("GT_LIC_TIMEOUT", licTimeout.ToString(), logMessages);
            
            SetEnvironmentVariable("GARDENOR_TRAIL_DIR_ESCAPED", app.ResolveSetting(CalculateTrailDir(prj, app)), logMessages);
            SetEnvironmentVariable("GARDENOR_PLOT_CONFIG_DIR_ESCAPED", app.ResolveSetting(prj.SysEnv.PlotConfigDir), logMessages);
            SetEnvironmentVariable("GARDENOR_PLOT_FILE_DIR", prj.SysEnv.PlotFileDir, logMessages);

            // CREO_AGENT_HOME follows PTC_WF_ROOT only when a root is given; otherwise just a note
            // is logged.
            if (!prj.Prj.PtcWfRoot.IsEmpty())
            {
                SetEnvironmentVariable("PTC_WF_ROOT", prj.Prj.PtcWfRoot, logMessages);
                SetEnvironmentVariable("CREO_AGENT_HOME", prj.Prj.PtcWfRoot, logMessages); 
            }
            else
            {
                if (logMessages != null)
                    logMessages.Add("\tPTC_WF_ROOT is not set. CREO_AGENT_HOME will be set to %APPDATA%/PTC/Creo/Platform/<CPA_Version>");
                else Logger.Info("PTC_WF_ROOT is not set. CREO_AGENT_HOME will be set to %APPDATA%/PTC/Creo/Platform/<CPA_Version>");
            }

            // PTC_WF_CACHE is set only when configured. A full path is used as is; otherwise
            // %PTC_WF_ROOT% in it is replaced by the configured root.
            if (prj.Prj.PtcWfCache.IsEmpty()) return;

            if (GTFileUtil.IsFullPath(prj.Prj.PtcWfCache))
                SetEnvironmentVariable("PTC_WF_CACHE", prj.Prj.PtcWfCache, logMessages);
            else if (!prj.Prj.PtcWfCache.IsEmpty())
                SetEnvironmentVariable("PTC_WF_CACHE", prj.Prj.PtcWfCache.Replace("%PTC_WF_ROOT%", prj.Prj.PtcWfRoot), logMessages);
            else
                SetEnvironmentVariable("PTC_WF_CACHE", Path.Combine(prj.Prj.PtcWfRoot, "Cache"), logMessages);
        }

        /// <summary>
        /// Exports the release, date code and admin flag. Creo's new-version notification is
        /// disabled unless the system setting enables it.
        /// </summary>
        private void SetCreoVariables(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app, [CanBeNull] ConcurrentBag<string> logMessages = null)
        {
            SetEnvironmentVariable("GARDENOR_MC", prj.SysEnv.Mc, logMessages);
            SetEnvironmentVariable("GARDENOR_PROERELEASE", app.AppDefinition.GetProeRelease(), logMessages);
            SetEnvironmentVariable("GARDENOR_PROEDATECODE", app.AppDefinition.GetVersion(), logMessages);
            SetEnvironmentVariable("GTFC_ADMIN", GTGlobals.UserRights.IsGtfcAdmin ? "1" : "0", logMessages);
            SetEnvironmentVariable("CREO_MOR_NOTIFY_DISABLE", prj.SysEnv.ShowNewVersionNotification != GTYesNo.Yes ? "true" : "false", logMessages);
        }

        /// <summary>
        /// Collects the project, alias, Elrotra, config-dir and Creo variables during validation.
        /// OnDoValidate calls it before the working directory is computed.
        /// </summary>
        private void SetEnvironmentVariables(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app, [CanBeNull] ConcurrentBag<string> logMessages)
        {
            SetEnvsFromPrj(prj.Prj, logMessages);
            SetEnvsUserAlias(logMessages);
            SetEnvironmentVariable("GARDENOR_PROJECT_NAME", prj.Prj.TxtProjectName, logMessages);
            SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "parametric", logMessages);
            SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR", prj.SysEnv.UserConfigDir, logMessages);
            SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR_ESCAPED", app.ResolveSetting(prj.SysEnv.UserConfigDir), logMessages);
            SetCreoVariables(prj, app, logMessages);
            AddGlobalAndProjectEnvVariables(prj.Prj.IntProjectId, prj, app, logMessages);
        }

        /// <summary>
        /// Copies every public property of the project DTO into the environment under the
        /// property's own name, with null values written as an empty string. An exception from any
        /// getter is logged at debug level and stops the remaining copies.
        /// </summary>
        private void SetPropertiesFromPrjToProcess(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj)
        {
            try
            {
                var info = prj.Prj.GetType().GetProperties();

                foreach (var property in info)
                {
                    Process.StartInfo.Environment[property.Name] = property.GetValue(prj.Prj, null)?.ToString() ?? "";
                }
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
            }
        }

        /// <summary>
        /// A missing or zero default server means the servers come from the psf file's
        /// PTC_D_LICENSE_FILE entry, which must then exist. Otherwise the database entry is used,
        /// and one that is locked or empty throws ERR-L9.
        /// </summary>
        private void ValidateLicSetting(GTCreoApp app, long? defaultLicServer, [CanBeNull] ConcurrentBag<string> logMessages)
        {
            if (defaultLicServer is null or 0)
            {
                logMessages?.Add("Using license server from PSF File");
                app.LicServers = _psfKeySettings[PtcDLicenseFile];
            }
            else
            {
                var ptcLicServer = new GTCreoDatabase().GetPtcLicServerById(defaultLicServer);
                if (!ptcLicServer.CreoLicServer.IsEmpty() && !ptcLicServer.Locked)
                {
                    app.LicServers = ptcLicServer.CreoLicServer;
                }
                else
                {
                    logMessages?.Add("ERROR: License server is blocked or empty, no license server defined.");
                    throw new GTValidationException("ERR-L9", "License server is blocked, no license defined.");
                }
            }
        }

        #endregion

        #region Publics

        /// <summary>
        /// Runs the validation pipeline: folders, environment, working directory, psf key
        /// selection, psf reading and license requests. The log bag is handed to the logger in
        /// finally, so it is also recorded on early returns and failures.
        /// </summary>
        protected override void OnDoValidate(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)

        {
            var logMessages = new ConcurrentBag<string> {
                new string('*', 10),
                "\tStart configure creo process environment"
            };
            try
            {
                ProjectDir = prj.Prj.TxtApplprojectdir;
                // A relative or empty data setting is placed under the parametric data folder; for
                // example, "models" becomes <data folder>\models, while a rooted path is kept.
                var dataFolder = prj.Prj.TxtElrotraData.IsEmpty() || !Path.IsPathRooted(ResolveSetting(prj.Prj.TxtElrotraData))
                    ? Path.Combine(GTAppUtil.GetDataFolder("parametric"), prj.Prj.TxtElrotraData ?? "")
                    : prj.Prj.TxtElrotraData;
                DataFolder = dataFolder;
                ApplicationFolder = "parametric";

                // Must be set before any psf read, because every license line lookup uses this
                // key.
                _licenseKey = app.AppDefinition.LicenseKey;

                ComputerGroupName = GTDataBase.GetInstance().GetComputerGroupForCurrentMachine()?.TxtComputerGroupName?.RemoveSpecialCharacters();
                UserGroupName = GTDataBase.GetInstance().GetUserGroupForCurrentUser()?.TxtUserGroupName?.RemoveSpecialCharacters();

                SetPropertiesFromPrjToProcess(prj);

                SetEnvironmentVariables(prj, app, logMessages);

                app.WorkingDir = GTCreoUtil.GetWorkingDirectory(prj, app, logMessages);

                logMessages.Add("\tUsing working directory " + app.WorkingDir);

                // Runs before GetPsfKey, so keys whose files were not found are already inactive
                // when the active list is taken below.
                FilterPsfFileList(prj, app, logMessages);

                SetCreoEnvVariables(prj, app, logMessages);

                var psf = GetPsfKey(prj, app);

                if (!GTFileUtil.DirectoryExists(app.WorkingDir) && !GTFileUtil.HasWriteAccessToFile(app.WorkingDir, logMessages))
                    throw new GTValidationException("ERR-4", "Insufficient rights for file " + app.WorkingDir);

                
                // Without syncing, a configured psf must exist at its resolved path; with syncing,
                // SearchPsfKey below may still find it elsewhere.
                if (!psf.IsEmpty() && !File.Exists(psf) && !(prj.Prj.ElrotraSyncProekeys == GTYesNo.Yes))
                    throw new GTValidationException("ERR-6", "Psf key not found " + psf);

                var psfkeyList = ((GTCreoProject)prj).PsfKeyList.Where(x => x.Active).ToList();
                
                
                //if PSFkey doesn't exist and there is just single psfkey
                
                if (psfkeyList.Count == 1 && psf.IsEmpty())
                    psf = app.AppDefinition.GetPsfFile(psfkeyList[0].PsfKey);
                
                // If active keys exist but none matches the chosen file name (compared
                // case-insensitively), the license lists are cleared and, if enabled, a warning is
                // shown on both project and app.
                if (psfkeyList.Count > 0 && !psfkeyList.Exists(x => string.Equals(x.PsfKey, Path.GetFileName(psf), StringComparison.OrdinalIgnoreCase)))
                {
                    app.Features = new List<string>();
                    app.BaseLics = new List<string>();
                    if (prj.SysEnv.StandardSystemEnvs.DisplayWarnings == GTYesNo.Yes)
                    {
                        prj.SetError(new GTErrorObject("ERR-5", "Startkey must be selected", GTErrorObject.GTSeverity.Warning));
                        app.SetError(new GTErrorObject("ERR-5", "Startkey must be selected", GTErrorObject.GTSeverity.Warning));
                    }
                }
                
                // With keys available but none chosen, the user has to pick one, so validation
                // stops here without reading a psf file.
                if (psf.IsEmpty() && psfkeyList.Count > 0)
                {
                    ((GTCreoProject)prj).UserMustDefine = true;
                    return;
                }
                

                psf = SearchPsfKey(prj, app, psf);

                if (psf.IsEmpty())
                {
                    prj.SetError(new GTErrorObject("ERR-5", "Startkey is not defined"));
                    app.SetError(new GTErrorObject("ERR-5", "Startkey is not defined"));
                    return;
                }

                // The chosen psf is read last, so _psfKeySettings and _origLicEntry end up
                // describing this key and not whichever key FilterPsfFileList read last.
                ReadPsfFile(psf, logMessages);
                CheckPsfFile(prj.LicenseContext, psf, logMessages);

                RequestLicenses(prj, app, logMessages);
                RequestLicServer(psf, prj, app, logMessages);

                ((GTCreoProject)prj).CheckBorrowing(app);

                // wait until modelview is loaded
                while (((GTCreoProject)prj).Model.AppViewModel == null)
                {
                    // Polls every 10 ms with no timeout until the view model exists, since the
                    // chosen start key is written into it next.
                    Thread.Sleep(10);
                }

                ((GTCreoProject)prj).Model.AppViewModel.Startkey = Path.GetFileName(psf);

                
            }
            catch (GTValidationException)
            {
                // Clears the license state on validation errors so a later start cannot use
                // features or servers from a rejected key.
                app.Features = new List<string>();
                app.BaseLics = new List<string>();
                app.LicServers = string.Empty;
                throw;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                // Any other exception is wrapped as ERR-5 so callers only have to handle
                // GTValidationException.
                throw new GTValidationException("ERR-5", "Error during validation " + e.Message);
            }
            finally
            {
                logMessages.Add(new string('*', 10));
                logMessages.Add("\tFinished configure creo process environment");
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.IntProjectId, JalleMexType.Creo, logMessages);
            }
        }

        /// <summary>
        /// Splits the license line at '('. For "b1 b2 (f1, f2)", BaseLics becomes ["b1","b2"] and
        /// FeatureLics ["f1","","f2"]. Features then gets the non-empty entries of both lists plus
        /// each enabled selectable feature. A line with more than one '(' leaves FeatureLics empty.
        /// </summary>
        public void EvaluateLicenseSettings(GTCreoApp app)
        {
            app.Features = new List<string>();

            if (!_psfKeySettings.ContainsKey(_licenseKey))
                throw new GTValidationException("-36", "No valid Psf key found.");

            var licSplet = _psfKeySettings[_licenseKey].Split('(');
            app.BaseLics = licSplet[0].Replace("(", "").Replace(")", "").Trim().Split(new[] { ',', ' ' }).ToList();
            app.FeatureLics = new List<string>();

            if (licSplet.Length == 2)
                app.FeatureLics = licSplet[1].Replace("(", "").Replace(")", "").Trim().Split(new[] { ',', ' ' }).ToList();

            // Exceptions while collecting features are swallowed, so Features may be only partly
            // filled.
            try
            {
                app.Features.AddRange(app.BaseLics.Where(x => !x.IsEmpty()));
                app.Features.AddRange(app.FeatureLics.Where(x => !x.IsEmpty()));
                foreach (var cproFeature in app.CproFeatures.Where(kvp => kvp.Key.EnabledConfig))
                {
                    app.Features.AddRange(cproFeature.Value.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the start info's live dictionary, so changes made through it affect the process
        /// that is started.
        /// </summary>
        public StringDictionary GetEnvSettings()
        {
            return Process.StartInfo.EnvironmentVariables;
        }

        public string GetLicServerFromPsf()
        {
            // Returns an empty string when the last psf read defined no license server.
            return _psfKeySettings.ContainsKey(PtcDLicenseFile) ? _psfKeySettings[PtcDLicenseFile] : string.Empty;
        }

        /// <summary>
        /// Writes the start batch and launches Creo, or, in worker mode, only writes the batch.
        /// Additional app variables and the admin flag are set first so they are part of the
        /// environment that goes to the batch.
        /// </summary>
        public override void OnDo(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            foreach (var envVar in app.AdditionalEnv)
            {
                Process.StartInfo.Environment[envVar.Key] = envVar.Value;
            }
            SetEnvironmentVariable("GTFC_ADMIN", GTGlobals.UserRights.IsGtfcAdmin ? "1" : "0");

            Process.StartInfo.ErrorDialog = false;

            Logger.Info("{0}", new string('-', 68));

            var batFile = GTAppUtil.GetRandomBatchFile();
            // A worker only writes a config batch, at the path from gardenor:expcfg or sutcfg.bat
            // in the temp folder, and does not start Creo.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Worker))
            {
                batFile = GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:expcfg") ? ResolveSetting(GTAbstractGlobals.CmdArgs.GetCmdArg("gardenor:expcfg")) : Path.Combine(GTAppUtil.GetTempFolder(), "sutcfg.bat");
                GTFileUtil.Delete(batFile, true, true);
            }

            // No psf settings means validation did not read a key on this instance, so the whole
            // key lookup and license request is repeated here before the batch is written.
            if (_psfKeySettings.Count == 0)
            {
                var psf = GetPsfKey(prj, app);
                psf = SearchPsfKey(prj, app, psf);
                ReadPsfFile(psf, null);
                CheckPsfFile(prj.LicenseContext, psf, null);
                RequestLicenses(prj, app, null);
                RequestLicServer(psf, prj, app, null);
            }

            try
            {
                prj.SendProgressDetail("Starting Creo");
                var psfFile = app.AppDefinition.GetPsfFile("gardenor.psf");

                var creoStartStr = app.AppDefinition.GetCreoStartString(psfFile, app.Borrow, prj.PrjCmdArgs);

                // An external start command, with its arguments, replaces the normal Creo start
                // string.
                if (prj.Prj.UseExternStart == 1) creoStartStr = "call \"" + prj.Prj.ExternStartCmd + "\" " + prj.Prj.ExternStartCmdArgs;

                var workingDir = prj.IsDebug ? app.ResolveSetting(LogConfigDir) : app.WorkingDir;

                Logger.Info("Working directory: {0}", workingDir);
                Logger.Debug("Start batch : {0}", batFile);

                // Backslashes are doubled in the log path, presumably for a consumer that reads
                // them as escapes.
                var logFile = Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.LogfileName).Replace("\\", "\\\\");

                var projFolder = GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric");
                var standardFolder = GTAppUtil.GetStandardFolder("parametric");
                IList<string> currentUnitFolders = GTGlobals.UseUnits() ? GTAppUtil.GetCurrentUnitFolders("parametric").ToList() : new List<string>(0);
                var userFolder = GTGlobals.HasAdvExtLic ? GTAppUtil.GetCurrentUserFolder("parametric") : string.Empty;
            
                WriteBatchFile(prj.SysEnv.EnableStopBatches == GTYesNo.Yes,
                    workingDir, batFile,
                    creoStartStr,
                    logFile,
                    projFolder,
                    standardFolder,
                    currentUnitFolders,
                    userFolder,
                    "set " + app.AppDefinition.LicenseKey + "=" + _psfKeySettings[_licenseKey],
                    prj.Prj.GetCreoType().GetDisplayNameAttribute(),
                false);

                

                // Removes empty PATH segments left by the appends and prepends; for example,
                // "C:\a;;C:\b;" becomes "C:\a;C:\b".
                Process.StartInfo.EnvironmentVariables["PATH"] = Process.StartInfo.EnvironmentVariables["PATH"].Replace(";;", ";").TrimEnd(';');
                if (!GTGlobals.AppStatus.Contains(GTAppStates.Worker))
                {
                    // Education mode is initialised from the final license line just before the
                    // start.
                    prj.LicenseContext.InitEducationMode(_psfKeySettings[_licenseKey]);

                    Process.Start(new GTStartBehavior<GTCreoLicenseContext>(prj.Prj.IntProjectId, prj.LicenseContext, workingDir, batFile,
                        "xtop", GTAppStates.XtopFound, GTLangUtil.GetTranslation("Creo_Waiting_Started"),
                        prj.SendProgressDetail, !app.Borrow), prj.StarterLicenseContext, prj.SysEnv.EnableStopBatches != GTYesNo.Yes);
                    GTMessenger.Send(new JalleMexStartMessage(prj.Prj.IntProjectId));
                    Logger.Info("Creo started");
                    // Post-start batches run only after the start call returns, and never in
                    // worker mode.
                    DoPostStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"), "parametric", prj.Prj.TbxSearchMode == GTTbxSearchMode.Yes);
                }
                else
                {
                    Logger.Info("Creo config {0} created, with project {1}.", batFile, prj.Prj.TxtApplProiName);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                Logger.Info("");
            }
        }

        /// <summary>
        /// Restores the license line from _origLicEntry, so repeated calls do not pile up features.
        /// Enabled selectable features, filtered against the line and those already collected, are
        /// added inside parentheses. For example, "b (f1)" with f2 becomes "b (f1 f2)" because the
        /// text goes in before the first ')', and "b" becomes "b ( f2 )". The result is exported
        /// under the license key's name.
        /// </summary>
        private void AddFeaturesFromSelectables(GTCreoApp app)
        {
            _psfKeySettings[_licenseKey] = _origLicEntry;
            var features = new List<string>();
            var line = _psfKeySettings[_licenseKey];

            foreach (var cproFeature in app.CproFeatures.Where(kvp => kvp.Key.EnabledConfig))
            {
                features.AddRange(cproFeature.Value.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(x => (!features.Contains(x + " ") || !features.Contains(" " + x))
                                  && (!line.Contains(x + " ") || !line.Contains(x))));
            }

            if (features.Count != 0)
            {
                if (line.EndsWith(")"))
                {
                    var indexOfCloseParan = line.IndexOf(')');
                    line = line.Insert(indexOfCloseParan, " " + string.Join(" ", features));
                }
                else
                {
                    line = line + " ( " + string.Join(" ", features) + " )";
                }

                _psfKeySettings[_licenseKey] = line;
            }

            SetEnvironmentVariable(_licenseKey, _psfKeySettings[_licenseKey]);
        }

        #endregion

    }
}
