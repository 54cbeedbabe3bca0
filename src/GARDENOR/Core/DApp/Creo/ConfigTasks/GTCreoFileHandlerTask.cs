/*
 * Prepares Creo's config files before a start. During validation it first syncs .psf start keys,
 * and matching .bat launchers, from layered parametric folders into the app's text directory. It
 * then resolves where config.pro and config.sup sit in the user home, the start directory, the
 * text directory and an optional alternate path, and rejects validation when a file marked for
 * deletion exists but is not writable. OnBeforeDo deletes the marked files using the paths
 * OnValidate stored in instance fields, so OnValidate must run first on the same instance.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;

using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;

using MahApps.Metro.Controls.Dialogs;

using NLog;

using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

using Database.Model.Templates.System;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    internal class GTCreoFileHandlerTask : GTGenericCreoTask
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Error code used by every write-access failure thrown in OnValidate.
        /// </summary>
        private const string Err4 = "ERR-4";
        /// <summary>
        /// Static readonly, so it is computed once when the type is initialized and does not follow
        /// later changes of the user home.
        /// </summary>
        private static readonly string UserHomeCpro = Path.Combine(GTAppUtil.GetUserHome(), "config.pro");
        private const string DeletingFileLog = "Deleting {0}";
        private const string DeletingFileSkippedLog = "Skip deleting {0}";
        private const string ErrAskUser = "Creo_Error_Ask_User";
        private const string StartAboarted = "Creo start aboarted by user.";
        private const string NotDeleted = "{0} could not be deleted";
        /// <summary>
        /// Set only in OnValidate and only when SysEnv.AltPath is non-empty; otherwise both alt
        /// fields keep their earlier value, null on a fresh instance, and File.Exists(null) returns
        /// false, so the check and the delete skip them.
        /// </summary>
        private string _altPathCpro;
        private string _altPathCsup;
        /// <summary>
        /// Resolved config.pro of the start directory; the process current directory is used when
        /// the project has no user dir.
        /// </summary>
        private string _startDirCpro;
        /// <summary>
        /// Cached system environment: OnValidate always overwrites it, while OnBeforeDo fills it
        /// only if it is still null.
        /// </summary>
        private IGTCreoSystemEnvs _sysEnv;
        /// <summary>
        /// config.pro and config.sup inside the app's text directory, as computed by OnValidate.
        /// </summary>
        private string _txtDirCpro;
        private string _txtDirCsup;

        /// <summary>
        /// Runs six independent delete steps in a fixed order: home, start dir, text config.pro,
        /// text config.sup, alt config.pro, alt config.sup. Each step needs its Del* switch at Yes
        /// and an existing file; otherwise it only logs a skip line. A failed delete asks the user
        /// only while the GUI state is active. An Affirmative answer sets app.UserAbort, and any
        /// other answer leaves the file in place and lets the start go on.
        /// </summary>
        public override void OnBeforeDo(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            // Keeps this method from failing on a null environment when OnValidate has not run; in
            // that case the path fields are still unset.
            if (_sysEnv == null)
            {
                _sysEnv = prj.SysEnv;
            }

            if (_sysEnv.DelConfigProInHome == GTYesNo.Yes && File.Exists(UserHomeCpro))
            {
                Logger.Info(DeletingFileLog, UserHomeCpro);
                if (!GTFileUtil.Delete(UserHomeCpro) && GTGlobals.AppStatus.Contains(GTAppStates.Gui))
                {
                    // The callback receives the dialog result. Affirmative means abort the start,
                    // so the two Warn lines record both the abort and the file left behind.
                    GTMessenger.Send(new GTAskUserMessage(ErrAskUser, "Creo_Error_Delete_UserConfigPro", MessageDialogStyle.AffirmativeAndNegative,
                        ret =>
                        {
                            if (ret == MessageDialogResult.Affirmative)
                            {
                                app.UserAbort = true;
                                Logger.Warn(StartAboarted);
                                Logger.Warn(NotDeleted, UserHomeCpro);
                            }
                        },
                        GTAskUserMessage.YesNoDialogSettings));
                }
            }
            else
            {
                Logger.Info(DeletingFileSkippedLog, UserHomeCpro);
            }

            if (_sysEnv.DelConfigProInStart == GTYesNo.Yes && File.Exists(_startDirCpro))
            {
                Logger.Info(DeletingFileLog, _startDirCpro);
                if (!GTFileUtil.Delete(_startDirCpro) && GTGlobals.AppStatus.Contains(GTAppStates.Gui))
                {
                    GTMessenger.Send(new GTAskUserMessage(ErrAskUser, "Creo_Error_Delete_StartConfigPro", MessageDialogStyle.AffirmativeAndNegative,
                        ret =>
                        {
                            if (ret == MessageDialogResult.Affirmative)
                            {
                                app.UserAbort = true;
                                Logger.Warn(StartAboarted);
                                Logger.Warn(NotDeleted, _startDirCpro);
                            }
                        },
                        GTAskUserMessage.YesNoDialogSettings));
                }
            }
            else
            {
                Logger.Info(DeletingFileSkippedLog, _startDirCpro);
            }

            if (_sysEnv.DelConfigProInText == GTYesNo.Yes && File.Exists(_txtDirCpro))
            {
                Logger.Info(DeletingFileLog, _txtDirCpro);
                if (!GTFileUtil.Delete(_txtDirCpro) && GTGlobals.AppStatus.Contains(GTAppStates.Gui))
                {
                    GTMessenger.Send(new GTAskUserMessage(ErrAskUser, "Creo_Error_Delete_TxTConfigPro", MessageDialogStyle.AffirmativeAndNegative,
                        ret =>
                        {
                            if (ret == MessageDialogResult.Affirmative)
                            {
                                app.UserAbort = true;
                                Logger.Warn(StartAboarted);
                                Logger.Warn(NotDeleted, _txtDirCpro);
                            }
                        },
                        GTAskUserMessage.YesNoDialogSettings));
                }
            }
            else
            {
                Logger.Info(DeletingFileSkippedLog, _txtDirCpro);
            }

            if (_sysEnv.DelConfigSupInText == GTYesNo.Yes && File.Exists(_txtDirCsup))
            {
                Logger.Info(DeletingFileLog, _txtDirCsup);
                if (!GTFileUtil.Delete(_txtDirCsup) && GTGlobals.AppStatus.Contains(GTAppStates.Gui))
                {
                    GTMessenger.Send(new GTAskUserMessage(ErrAskUser, "Creo_Error_Delete_TxTConfigSup", MessageDialogStyle.AffirmativeAndNegative,
                        ret =>
                        {
                            if (ret == MessageDialogResult.Affirmative)
                            {
                                app.UserAbort = true;
                                Logger.Warn(StartAboarted);
                                Logger.Warn(NotDeleted, _txtDirCsup);
                            }
                        },
                        GTAskUserMessage.YesNoDialogSettings));
                }
            }
            else
            {
                Logger.Info(DeletingFileSkippedLog, _txtDirCsup);
            }

            if (_sysEnv.DelConfigProInAltPath == GTYesNo.Yes && File.Exists(_altPathCpro))
            {
                Logger.Info(DeletingFileLog, _altPathCpro);
                if (!GTFileUtil.Delete(_altPathCpro) && GTGlobals.AppStatus.Contains(GTAppStates.Gui))
                {
                    GTMessenger.Send(new GTAskUserMessage(ErrAskUser, "Creo_Error_Delete_AltConfigPro", MessageDialogStyle.AffirmativeAndNegative,
                        ret =>
                        {
                            if (ret == MessageDialogResult.Affirmative)
                            {
                                app.UserAbort = true;
                                Logger.Warn(StartAboarted);
                                Logger.Warn(NotDeleted, _altPathCpro);
                            }
                        },
                        GTAskUserMessage.YesNoDialogSettings));
                }
            }
            else
            {
                Logger.Info(DeletingFileSkippedLog, _altPathCpro);
            }

            if (_sysEnv.DelConfigSupInAltPath == GTYesNo.Yes && File.Exists(_altPathCsup))
            {
                Logger.Info(DeletingFileLog, _altPathCsup);
                if (!GTFileUtil.Delete(_altPathCsup) && GTGlobals.AppStatus.Contains(GTAppStates.Gui))
                {
                    GTMessenger.Send(new GTAskUserMessage(ErrAskUser, "Creo_Error_Delete_AltConfigSup", MessageDialogStyle.AffirmativeAndNegative,
                        ret =>
                        {
                            if (ret == MessageDialogResult.Affirmative)
                            {
                                app.UserAbort = true;
                                Logger.Warn(StartAboarted);
                                Logger.Warn(NotDeleted, _altPathCsup);
                            }
                        },
                        GTAskUserMessage.YesNoDialogSettings));
                }
            }
            else
            {
                Logger.Info(DeletingFileSkippedLog, _altPathCsup);
            }
        }

        /// <summary>
        /// Copies nothing itself, because keys are synced in OnValidate through CopyKey. It only
        /// writes a separator and sends the progress text; any exception from these is logged and
        /// swallowed, and the blank log line is always written.
        /// </summary>
        public override void OnDo(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            try
            {
                Logger.Info("{0}", new string('-', 68));
                prj.SendProgressDetail("Copy config");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                Logger.Info("");
            }
        }

        /// <summary>
        /// Syncs the start keys first, then computes every path the delete step uses, then checks
        /// write access per file. A check throws GTValidationException with ERR-4 only when its
        /// switch is Yes, the file exists and HasWriteAccessToFile fails. Each "has rwx" line is
        /// added whenever no exception was thrown, including when the check was skipped.
        /// </summary>
        public override void OnValidate(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            // A ConcurrentBag keeps no insertion order, so the receiver may see these lines in a
            // different order than they were added.
            var logMessages = new ConcurrentBag<string>
                              {
                                  "**********",
                                  "\tStart calculate creo files"
                              };
            try
            {
                // Key syncing happens here, during validation, and its log lines go into the same
                // bag as the access checks.
                CopyKey(prj, app, logMessages);
                _sysEnv = prj.SysEnv;
                _txtDirCpro = Path.Combine(app.AppDefinition.GetTextDir(), "config.pro");
                _txtDirCsup = Path.Combine(app.AppDefinition.GetTextDir(), "config.sup");

                // Example: with an empty TxtProeUserDir and current directory C:\work this gives
                // C:\work\config.pro; with D:\creo it gives D:\creo\config.pro. Either result is
                // then passed through app.ResolveSetting.
                string text = prj.Prj.TxtProeUserDir;
                _startDirCpro = text.IsEmpty()
                    ? Path.Combine(Environment.CurrentDirectory, "config.pro")
                    : Path.Combine(text, "config.pro");

                _startDirCpro = app.ResolveSetting(_startDirCpro);

                if (!prj.SysEnv.AltPath.IsEmpty())
                {
                    _altPathCpro = app.ResolveSetting(Path.Combine(prj.SysEnv.AltPath, "config.pro"));
                    _altPathCsup = app.ResolveSetting(Path.Combine(prj.SysEnv.AltPath, "config.sup"));
                }

                // Example: with DelConfigProInHome at Yes and a home config.pro the user cannot
                // write, this throws, and the remaining files are not checked.
                if (_sysEnv.DelConfigProInHome == GTYesNo.Yes && File.Exists(UserHomeCpro) && !GTFileUtil.HasWriteAccessToFile(UserHomeCpro, logMessages))
                {
                    throw new GTValidationException(Err4, "Insufficient rights for file " + UserHomeCpro);
                }

                logMessages.Add("\t" + UserHomeCpro + " has rwx");

                if (_sysEnv.DelConfigProInStart == GTYesNo.Yes && File.Exists(_startDirCpro) && !GTFileUtil.HasWriteAccessToFile(_startDirCpro, logMessages))
                {
                    throw new GTValidationException(Err4, "Insufficient rights for file " + _startDirCpro);
                }

                logMessages.Add("\t" + _startDirCpro + " has rwx");

                if (_sysEnv.DelConfigProInText == GTYesNo.Yes && File.Exists(_txtDirCpro) && !GTFileUtil.HasWriteAccessToFile(_txtDirCpro, logMessages))
                {
                    throw new GTValidationException(Err4, "Insufficient rights for file " + _txtDirCpro);
                }

                logMessages.Add("\t" + _txtDirCpro + " has rwx");

                // ReSharper disable once InvertIf
                if (_sysEnv.DelConfigProInAltPath == GTYesNo.Yes && File.Exists(_altPathCpro) && !GTFileUtil.HasWriteAccessToFile(_altPathCpro, logMessages))
                {
                    throw new GTValidationException(Err4, "Insufficient rights for file " + _altPathCpro);
                }

                logMessages.Add("\t" + _altPathCpro + " has rwx");

                // ReSharper disable once InvertIf
                if (_sysEnv.DelConfigSupInAltPath == GTYesNo.Yes && File.Exists(_altPathCsup) && !GTFileUtil.HasWriteAccessToFile(_altPathCsup, logMessages))
                {
                    throw new GTValidationException(Err4, "Insufficient rights for file " + _altPathCsup);
                }

                logMessages.Add("\t" + _altPathCsup + " has rwx");
                logMessages.Add("\tFinished calculate creo files");
                logMessages.Add("**********");
            }
            finally
            {
                // Runs on success and on a thrown validation error alike, so the log gathered up
                // to the failing file is still recorded.
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.IntProjectId, GARDENOR.Shared.DApp.Generic.JalleMexType.Creo, logMessages);
            }
        }

        /// <summary>
        /// Copies every eligible .psf layer by layer: standard; then unit folders, only when units
        /// are in use and in reversed order; then project; then the current user folder, again only
        /// with units. Every copy overwrites, so for a name present in several layers the last one
        /// wins. Example: proe.psf in both standard and project ends up as the project copy. With
        /// unit folders returned as U1, U2, U2 is copied first, so U1 overrides it.
        /// </summary>
        private static void CopyAllPsfKeys(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app,
            ConcurrentBag<string> logMessages)
        {
            logMessages.Add("Sync all psf files");
            DoCopyAllPsfKeys(app, logMessages, SearchPsfKeys(GTAppUtil.GetStandardFolder("parametric")));

            if (GTGlobals.UseUnits())
            {
                foreach (string unitDir in GTAppUtil.GetCurrentUnitFolders("parametric").Reverse())
                {
                    DoCopyAllPsfKeys(app, logMessages, SearchPsfKeys(unitDir));
                }
            }

            DoCopyAllPsfKeys(app, logMessages, SearchPsfKeys(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric")));

            if (GTGlobals.UseUnits())
            {
                DoCopyAllPsfKeys(app, logMessages, SearchPsfKeys(GTAppUtil.GetCurrentUserFolder("parametric")));
            }
        }

        /// <summary>
        /// Syncs only when ElrotraSyncProekeys is Yes and the text directory is writable. With
        /// OnlyProjectKey at Yes it copies just the project key. If the user must define a key and
        /// none is set, it copies every key in PsfKeyList instead. Otherwise it copies all keys
        /// found in the layers.
        /// </summary>
        private static void CopyKey(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app,
            ConcurrentBag<string> logMessages)
        {
            if (prj.Prj.ElrotraSyncProekeys == GTYesNo.Yes && GTFileUtil.HasWriteAccessToFolder(app.AppDefinition.GetTextDir()))
            {
                logMessages.Add("Sync psf files is enabled");

                if (prj.SysEnv.OnlyProjectKey == GTYesNo.Yes)
                {
                    if (((GTCreoProject)prj).UserMustDefine && prj.Prj.TxtProeKey.IsEmpty())
                    {
                        foreach (var psfKey in ((GTCreoProject)prj).PsfKeyList)
                        {
                            CopyProjectKeyOnly(psfKey.PsfKey, prj.Prj.TxtApplprojectdir, app, logMessages);
                        }
                    }
                    else
                    {
                        CopyProjectKeyOnly(prj.Prj.TxtProeKey, prj.Prj.TxtApplprojectdir, app, logMessages);
                    }
                }
                else
                {
                    CopyAllPsfKeys(prj, app, logMessages);
                }
            }
            else
            {
                // Separates a missing write right from a switched-off sync in the log; the
                // "disabled" line is added in both cases.
                if (prj.Prj.ElrotraSyncProekeys == GTYesNo.Yes && !GTFileUtil.HasWriteAccessToFolder(app.AppDefinition.GetTextDir()))
                    logMessages.Add("Error: Missing Write Permission in " + app.AppDefinition.GetTextDir());
                logMessages.Add("Sync psf files is disabled");
            }
        }

        /// <summary>
        /// Copies one named key through the same layers and in the same order as CopyAllPsfKeys, so
        /// the last layer that holds the file wins. A layer without the file only logs "not found",
        /// and a null name logs and returns at once.
        /// </summary>
        private static void CopyProjectKeyOnly(string psf, string applDir, GTCreoApp app, ConcurrentBag<string> logMessages)
        {
            if (psf == null)
            {
                logMessages.Add("No PSF found.");
                return;
            }

            logMessages.Add("Sync only " + psf);

            string psfSTD = Path.Combine(GTAppUtil.GetStandardFolder("parametric"), psf);
            string psfPRJ = Path.Combine(GTAppUtil.GetProjectFolder(applDir, "parametric"), psf);

            DoCopyPsfKey(app, logMessages, psf, psfSTD);

            if (GTGlobals.UseUnits())
            {
                foreach (string unitDir in GTAppUtil.GetCurrentUnitFolders("parametric").Reverse())
                {
                    DoCopyPsfKey(app, logMessages, psf, Path.Combine(unitDir, psf));
                }
            }

            DoCopyPsfKey(app, logMessages, psf, psfPRJ);

            if (GTGlobals.UseUnits())
            {
                DoCopyPsfKey(app, logMessages, psf, Path.Combine(GTAppUtil.GetCurrentUserFolder("parametric"), psf));
            }
        }

        /// <summary>
        /// app.AppDefinition.GetPsfFile maps the bare file name to its target path, so the key
        /// keeps its name in the destination.
        /// </summary>
        private static void CopyPsfAndCreateBat(GTCreoApp app, string file, string psfFile)
        {
            string psfFileName = app.AppDefinition.GetPsfFile(psfFile);

            TryCopyFile(app, file, psfFile, psfFileName);
        }

        /// <summary>
        /// A failure on one file is logged into the bag, and the loop goes on with the next file,
        /// so one locked file does not stop the whole sync.
        /// </summary>
        private static void DoCopyAllPsfKeys(GTCreoApp app, ConcurrentBag<string> logMessages, System.Collections.Generic.IEnumerable<string> files)
        {
            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                logMessages.Add("Sync " + fileName);

                try
                {
                    CopyPsfAndCreateBat(app, file, fileName);
                }
                catch (Exception ex)
                {
                    logMessages.Add(
                        $"ERROR: Can not write file {fileName} to {app.AppDefinition.GetPsfFile(file)}. Reason {ex.GetBaseException()}");
                    Logger.Debug(ex);
                }
            }
        }

        /// <summary>
        /// Checks that the file exists first, because CopyProjectKeyOnly builds each layer path
        /// without looking. A missing file only logs; a failed copy logs the base exception and
        /// returns normally.
        /// </summary>
        private static void DoCopyPsfKey(GTCreoApp app, ConcurrentBag<string> logMessages, string psf, string psfPath)
        {
            if (File.Exists(psfPath))
            {
                logMessages.Add("Sync only " + psf);
                try
                {
                    CopyPsfAndCreateBat(app, psfPath, psf);
                }
                catch (Exception ex)
                {
                    logMessages.Add($"ERROR: Can not write file {psfPath} to {app.AppDefinition.GetPsfFile(psf)}. Reason {ex.GetBaseException()}");
                    Logger.Debug(ex);
                }
            }
            else
            {
                logMessages.Add("File " + psf + " not found");
            }
        }

        /// <summary>
        /// Returns the .psf files directly in searchFolder, without subfolders, skipping names that
        /// start with an underscore and sorting by file name. Example: _old.psf, b.psf, a.psf and
        /// readme.txt yield a.psf then b.psf. EndsWith is case-sensitive here, so KEY.PSF is not
        /// picked. A missing or unreadable folder yields an empty list instead of an exception.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> SearchPsfKeys(string searchFolder)
        {
            System.Collections.Generic.IEnumerable<string> files;
            try
            {
                // Directory.EnumerateFiles is lazy, so building the List inside the try makes
                // enumeration errors surface here rather than in the caller's loop.
                files = new System.Collections.Generic.List<string>(Directory.EnumerateFiles(searchFolder)
                                                                             .Where(x =>
                                                                             {
                                                                                 string fName = Path.GetFileName(x);
                                                                                 // A null file name makes the lifted comparison
                                                                                 // false, so that entry is dropped.
                                                                                 return !fName?.StartsWith("_") == true && x.EndsWith(".psf");
                                                                             })
                                                                             .OrderBy(x => x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1)));
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                files = new System.Collections.Generic.List<string>(0);
            }

            return files;
        }

        /// <summary>
        /// Copies the key, then provides a launcher. If a .bat with the source's base name sits
        /// beside the source, it is copied over the target. Otherwise a two-line .bat is written,
        /// but only if no target .bat exists yet.
        /// </summary>
        private static void TryCopyFile(GTCreoApp app, string file, string psfFile, string destFileName, int count = 0)
        {
            try
            {
                File.Copy(file ?? throw new InvalidOperationException(), destFileName, true);

                // The source .bat is named after the source file and the target .bat after
                // psfFile. Example: source C:\std\parametric\proe.psf gives
                // C:\std\parametric\proe.bat, and the target is named proe.bat.
                string batFile = Path.Combine(Path.GetDirectoryName(file) ?? throw new InvalidOperationException(), Path.GetFileNameWithoutExtension(file) + ".bat");
                string fileName = Path.GetFileNameWithoutExtension(psfFile) + ".bat";
                string batDest = app.AppDefinition.GetPsfFile(fileName);

                if (File.Exists(batFile))
                {
                    File.Copy(batFile, batDest, true);
                }
                else if (!File.Exists(batDest))
                {
                    // Builds "<exe>" "<copied psf>" %*, where %* passes on any arguments the batch
                    // file receives.
                    string content = "\"" + app.GetExecutionFile() + "\" \"" + destFileName + "\" %*";
                    string[] lines = { "@echo off", content };
                    File.WriteAllLines(batDest, lines);
                }
            }
            catch
            {
                // Retries the whole step, psf copy included, on any error. Attempts run with count
                // 0 through 11, so there are 12 tries and 11 pauses of 50 ms, about 550 ms, before
                // the twelfth failure is rethrown to the caller's catch.
                if (count > 10)
                {
                    throw;
                }

                count++;
                Thread.Sleep(50);
                TryCopyFile(app, file, psfFile, destFileName, count);
            }
        }
    }
}
