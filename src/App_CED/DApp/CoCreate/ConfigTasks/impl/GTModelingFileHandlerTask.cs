/*
 * Clears per-user configuration before a modeling run, driven by flags and a path list in the CED
 * system environment. OnValidate has to run first. It resolves the user folder, stores the
 * SolidPower and Default_Settings paths and the extra paths in fields, and checks write access,
 * throwing a GTValidationException with code ERR-4 on the first item it cannot write. OnBeforeDo
 * then reuses those fields to delete the SolidPower folder (recreated empty), the *.lsp files in
 * Default_Settings and each extra file or folder. OnDo only logs and reports progress, and the
 * validation trace is passed to the message logger.
 */
using System.Collections.Concurrent;
using System.Linq;
using Shared.Extensions;
using Shared.Util;

namespace App_CED.DApp.CoCreate.ConfigTasks.impl
{
    internal class GTModelingFileHandlerTask : GARDENOR.Core.DApp.CoCreate.GTGenericModelingTask
    {
        private const string Err4 = "ERR-4";
        private const string DeletingFileLog = "Deleting {0}";
        private const string DeletingFileSkippedLog = "Skip deleting {0}";

        /// <summary>
        /// Both folder paths are set only by OnValidate; while they are null, Directory.Exists
        /// returns false and OnBeforeDo takes the skip branches.
        /// </summary>
        private string _defaultSettings;
        private string _solidPowerDir;
        private global::Database.Model.Templates.System.IGTCedSystemEnvs _sysEnv;

        public override void OnBeforeDo(Shared.DApp.Generic.IGTBasicProject<Shared.DB.Model.GTTblCedProjectDTO
                , global::Database.Model.Templates.System.IGTCedSystemEnvs
                , GARDENOR.Core.DApp.CoCreate.GTCedLicenseContext> prj
            , GARDENOR.Core.DApp.CoCreate.GTModelingApp app)
        {
            // Uses the environment stored by OnValidate when there is one, otherwise takes it from
            // the project here.
            if (_sysEnv == null) _sysEnv = prj.SysEnv;

            // The folder is deleted only when the flag is Yes and the folder exists; in every
            // other case just the skip message is logged.
            if (_sysEnv.DelSolidPowerDir == Shared.Enums.ELROTRA.GTYesNo.Yes &&
                System.IO.Directory.Exists(_solidPowerDir))
            {
                Logger.Info(DeletingFileLog, _solidPowerDir);
                GTFileUtil.DeleteFolder(_solidPowerDir, true);
                // Recreates the folder after the recursive delete, so the folder itself stays and
                // is only emptied.
                if (!System.IO.Directory.Exists(_solidPowerDir)) System.IO.Directory.CreateDirectory(_solidPowerDir);
            }
            else
                Logger.Info(DeletingFileSkippedLog, _solidPowerDir);

            if (_sysEnv.DelDefaultSettings == Shared.Enums.ELROTRA.GTYesNo.Yes &&
                System.IO.Directory.Exists(_defaultSettings))
            {
                // Only top-level *.lsp files match; other files and subfolders in Default_Settings
                // are kept.
                var files = System.IO.Directory.GetFiles(_defaultSettings, "*.lsp");
                if (files.Length == 0) Logger.Info("Skip deleting {0} (*.lsp files)", _defaultSettings);

                foreach (var item in files)
                {
                    Logger.Info(DeletingFileLog, item);
                    GTFileUtil.Delete(item, false, false);
                }
            }
            else
                Logger.Info("Skip deleting {0} (*.lsp files)", _defaultSettings);

            // Tests the raw DelFiles setting, not the list, and tries each entry as a folder
            // first, then as a file; a path that is neither is only logged.
            if (!_sysEnv.DelFiles.IsEmpty())
                foreach (var file in _otherPaths)
                {
                    if (System.IO.Directory.Exists(file))
                    {
                        Logger.Info(DeletingFileLog, file);
                        GTFileUtil.DeleteFolder(file, true);
                    }
                    else if (System.IO.File.Exists(file))
                    {
                        Logger.Info(DeletingFileLog, file);
                        GTFileUtil.Delete(file, false, false);
                    }
                    else
                    {
                        Logger.Info(DeletingFileSkippedLog, file);
                    }
                }
            else
                Logger.Info(DeletingFileSkippedLog, "other files/folders");
        }

        /// <summary>
        /// Deletes nothing: it writes a 68-dash separator and the progress text, and logs any
        /// exception from either instead of rethrowing it, so the task goes on.
        /// </summary>
        public override void OnDo(Shared.DApp.Generic.IGTBasicProject<Shared.DB.Model.GTTblCedProjectDTO
                , global::Database.Model.Templates.System.IGTCedSystemEnvs
                , GARDENOR.Core.DApp.CoCreate.GTCedLicenseContext> prj
            , GARDENOR.Core.DApp.CoCreate.GTModelingApp app)
        {
            try
            {
                Logger.Info("{0}", new string('-', 68));
                prj.SendProgressDetail("Delete User configs");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                Logger.Info("");
            }
        }

        /// <summary>
        /// Absolute paths built from DelFiles, rebuilt on each OnValidate call and empty before the
        /// first one.
        /// </summary>
        private System.Collections.Generic.List<string> _otherPaths = new System.Collections.Generic.List<string>();

        public override void OnValidate(Shared.DApp.Generic.IGTBasicProject<Shared.DB.Model.GTTblCedProjectDTO
                , global::Database.Model.Templates.System.IGTCedSystemEnvs,
                GARDENOR.Core.DApp.CoCreate.GTCedLicenseContext>
                prj,
            GARDENOR.Core.DApp.CoCreate.GTModelingApp app)
        {
            // Collects the validation trace; the finally block sends it even when a check throws.
            var buffer = new ConcurrentBag<string>
            {
                "**********",
                "\tStart calculate ced files"
            };
            try
            {
                _sysEnv = prj.SysEnv;
                // The project's own user folder wins when it is not empty; otherwise the system
                // default is used.
                var userDir = prj.Prj.UserDir.IsEmpty() ? prj.SysEnv.UserDir : prj.Prj.UserDir;

                _solidPowerDir = System.IO.Path.Combine(userDir, "SolidPower");
                _defaultSettings = System.IO.Path.Combine(userDir, "Default_Settings");

                // Entries are split on ';' with empty ones dropped, and each is joined to the user
                // folder: "a;;b\c" under C:\U gives C:\U\a and C:\U\b\c. Path.Combine keeps an
                // entry that is already rooted as it is, and a null DelFiles gives an empty list.
                var otherPathsArray = (_sysEnv.DelFiles ?? string.Empty).Split(new[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
                _otherPaths = otherPathsArray.Select(path => System.IO.Path.Combine(userDir, path)).ToList();

                if (_sysEnv.DelSolidPowerDir == Shared.Enums.ELROTRA.GTYesNo.Yes &&
                    System.IO.Directory.Exists(_solidPowerDir))
                {
                    // Checked only when the folder will really be deleted; a failure ends
                    // validation with ERR-4 before any later check runs.
                    if (!GTFileUtil.HasWriteAccessToFolder(_solidPowerDir, buffer, ""))
                        throw new Shared.DApp.GTValidationException(Err4,
                            "Insufficient rights for folder " + _solidPowerDir,
                            Shared.DApp.GTErrorObject.GTSeverity.Error);
                }

                buffer.Add("\t" + _solidPowerDir + " has rwx");

                if (_sysEnv.DelDefaultSettings == Shared.Enums.ELROTRA.GTYesNo.Yes &&
                    System.IO.Directory.Exists(_defaultSettings))
                {
                    // Same top-level *.lsp selection as in OnBeforeDo, so each file that will be
                    // deleted is checked.
                    var files = System.IO.Directory.GetFiles(_defaultSettings, "*.lsp");
                    foreach (var file in files)
                    {
                        if (!GTFileUtil.HasWriteAccessToFile(file, buffer))
                            throw new Shared.DApp.GTValidationException(Err4,
                                "Insufficient rights for file " + file,
                                Shared.DApp.GTErrorObject.GTSeverity.Error);
                        buffer.Add("\t" + file + " has rwx");
                    }
                }

                if (!_sysEnv.DelFiles.IsEmpty())
                    foreach (var file in _otherPaths)
                    {
                        // Paths that don't exist are not checked, and folders also go through the
                        // file write-access check.
                        if (System.IO.Directory.Exists(file) || System.IO.File.Exists(file))
                            if (!GTFileUtil.HasWriteAccessToFile(file, buffer))
                                throw new Shared.DApp.GTValidationException(Err4,
                                    "Insufficient rights for file " + file,
                                    Shared.DApp.GTErrorObject.GTSeverity.Error);
                        buffer.Add("\t" + file + " has rwx");
                    }

                buffer.Add("\tFinished calculate ced files");
                buffer.Add("**********");
            }
            finally
            {
                // Runs whether validation passed or threw, so a failed run still logs everything
                // gathered up to the failing item, keyed by project id.
                GARDENOR.Shared.Logging.JalleMexLogger.GetInstance()
                    .AddMessage(prj.Prj.Id, GARDENOR.Shared.DApp.Generic.JalleMexType.Modeling, buffer);
            }
        }

        /// <summary>
        /// NLog logger for this class, shared by all instances.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
