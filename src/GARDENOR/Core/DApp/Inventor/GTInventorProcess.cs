/*
 * Prepares and launches Inventor for a project. OnDoValidate resolves the project, data and
 * working folders and sets the process environment variables. It records each step as a log line
 * and hands those lines to a message logger whether or not a step failed. OnBeforeDo sets the same
 * environment variables without logging and then runs the pre-start batches. OnDo builds the
 * command line, writes a randomly named batch file that calls either the Inventor executable or an
 * external start command, starts it and then runs the post-start batches.
 */
using System;
using System.Linq;
using System.Text;
using Shared;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Util;
using Shared.Extensions;
using System.IO;
using Shared.DApp.Generic;
using Shared.DApp;
using App_Inventor.DApp.Inventor.Enums;
using Shared.AppStatus;
using System.Collections.Generic;
using Shared.Messages;
using Shared.Messages.Impl;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.DApp.Inventor.UI;
using Database.Model.Templates.System;
using GARDENOR.Shared.Logging;
using System.Collections.Concurrent;

namespace GARDENOR.Core.DApp.Inventor
{
    public class GTInventorProcess : GTGenericProcessTask<GTInventorApp, IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext>
    {
        protected override void OnDoValidate(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            // Collects the log lines for this validation run; the finally block passes them to the
            // message logger in one call.
            var lines = new ConcurrentBag<string>();

            lines.Add("**********");
            lines.Add("\tStart configure Inventor process environment");

            try
            {
                ProjectDir = prj.Prj.ProjectDir;

                // A relative or empty DataDir is placed under the Inventor data folder, so "proj1"
                // becomes that folder plus "proj1". The rooted check uses the resolved setting,
                // but the stored value is the unresolved DataDir. The ?? "" keeps Path.Combine
                // from receiving null.
                var dataDir = prj.Prj.DataDir.IsEmpty() || !Path.IsPathRooted(ResolveSetting(prj.Prj.DataDir)) ? Path.Combine(GTAppUtil.GetDataFolder("inventor"), prj.Prj.DataDir ?? "") : prj.Prj.DataDir;
                DataFolder = dataDir;
                ApplicationFolder = "inventor";

                // Without a configured startup folder, Inventor runs in the folder of its
                // executable.
                app.WorkingDir = prj.Prj.StartupFolder.IsEmpty() ? app.GetExecutionDir() : prj.Prj.StartupFolder;

                lines.Add("\tUsing working directory " + app.WorkingDir);

                SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "inventor", lines);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR", prj.SysEnv.UserConfigDir, lines);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR_ESCAPED", app.ResolveSetting(prj.SysEnv.UserConfigDir), lines);

                AddGlobalAndProjectEnvVariables(prj.Prj.ProjectId, prj, app, lines);

                // Only GTYesNo.Yes gives "1"; every other value gives "0".
                SetEnvironmentVariable("GARDENOR_USE_INVENTOR_READONLY", prj.Prj.UseReadOnlyMode == GTYesNo.Yes ? "1" : "0", lines);
                SetEnvironmentVariable("GARDENOR_INVENTOR_CONTENT_DIR", prj.Prj.ContentCenterDir, lines);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                // Any failure is logged and rethrown as validation error ERR-5, with the original
                // message appended.
                throw new GTValidationException("ERR-5", "Error during validation " + ex.Message, GTErrorObject.GTSeverity.Error);
            }
            finally
            {
                lines.Add("**********");
                lines.Add("\tFinished configure Inventor process environment");
                // Runs on success and on failure, so a partial configuration is still logged under
                // the project id.
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.Inventor, lines);
            }
        }

        public override void OnBeforeDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            try
            {
                // The base preparation runs before any variables are set.
                OnBeforeDo();

                SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "inventor");
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR", prj.SysEnv.UserConfigDir);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR_ESCAPED", app.ResolveSetting(prj.SysEnv.UserConfigDir));

                AddGlobalAndProjectEnvVariables(prj.Prj.ProjectId, prj, app);

                SetEnvironmentVariable("GARDENOR_USE_INVENTOR_READONLY", prj.Prj.UseReadOnlyMode == GTYesNo.Yes ? "1" : "0");
                SetEnvironmentVariable("GARDENOR_INVENTOR_CONTENT_DIR", prj.Prj.ContentCenterDir);

                // Runs after the environment variables are set, so the pre-start batches can read
                // them.
                DoPreStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor"), "inventor");
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so OnDo can still try to start Inventor.
                Logger.Error<Exception>(ex);
            }
        }

        public override void OnDo(IGTBasicProject<IGTInvProject, IGTInvSystemEnvs, GTInventorLicenseContext> prj, GTInventorApp app)
        {
            prj.SendProgressDetail("Starting Inventor");

            try
            {
                var batchFile = GTAppUtil.GetRandomBatchFile();

                if (prj.SysEnv.UiLocation == GTInvConfigFileLocation.Custom)
                {
                    // Only for a custom UI location, the batch file first gets a line that imports
                    // the customization XML. The file is overwritten, not appended to.
                    using (TextWriter file = new StreamWriter(batchFile, false, Encoding.ASCII, 65536))
                    {
                        file.WriteLine("Inventor.exe /IMPORTCUSTOMIZATIONS=\"" + Path.Combine(prj.SysEnv.UiPath, "InventorCustomization.xml") + "\" /INSTALL");
                    }
                }

                // Stays empty unless options come from a custom location, in which case it adds an
                // import of UserApplicationOptions.xml.
                var confPath = prj.SysEnv.ConfigLocation == GTInvConfigFileLocation.Custom ? "/IMPORTOPTIONS=\"" + Path.Combine(prj.SysEnv.ConfigPath, "UserApplicationOptions.xml") + "\"" : string.Empty;
                Process.StartInfo.Arguments = "/pf\"" + app.PrjFile + "\" /language=" + prj.Prj.Lang.GetIsoThreeLetterCode() + " " + confPath;

                var exeDir = app.GetExecutionDir();
                var exeFile = prj.Prj.UseReadOnlyMode == GTYesNo.Yes ? app.GetReadOnlyExecutionFile() : app.GetExecutionFile();

                // Only UseExternStart == 1 uses the external command; a null or any other value
                // calls the chosen executable with the arguments built above.
                var startMethod = prj.Prj.UseExternStart.GetValueOrDefault() == 1 ? "call \"" + prj.Prj.ExternStartCmd + "\" " + prj.Prj.ExternStartCmdArgs : "call \"" + exeFile + "\" " + Process.StartInfo.Arguments;
                // Debug runs start in the log config folder. Otherwise the working directory is
                // used, or the executable folder when that is null.
                var workingDir = prj.IsDebug ? LogConfigDir : app.WorkingDir ?? exeDir;

                var settings = new GTStartBehavior<GTInventorLicenseContext>(prj.Prj.ProjectId, prj.LicenseContext, exeDir, batchFile, "Inventor", GTAppStates.InventorFound, "", prj.SendProgressDetail, false, 50000, 1);

                // Backslashes are doubled, so C:\a\log becomes C:\\a\\log in the batch file.
                var logFile = Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.LogfileName).Replace("\\", "\\\\");
                var workspaceFolder = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor");
                var stdFolder = GTAppUtil.GetStandardFolder("inventor");
                // Unit folders are added only when units are in use, and the user folder only with
                // the advanced extension licence.
                var currentUnitFolders = GTGlobals.UseUnits() ? GTAppUtil.GetCurrentUnitFolders("inventor").ToList() : new List<string>(0);
                var currentUserFolder = GTGlobals.HasAdvExtLic ? GTAppUtil.GetCurrentUserFolder("inventor") : string.Empty;

                WriteBatchFile(prj.SysEnv.EnableStopBatches == GTYesNo.Yes, workingDir, batchFile, startMethod, logFile, workspaceFolder, stdFolder, currentUnitFolders, currentUserFolder, string.Empty, "Inventor", true);

                Process.Start(settings, prj.StarterLicenseContext, false);
                // The process id is published after the start so the message logger can follow the
                // process.
                GTMessenger.Send<JalleMexStartMessage>(new JalleMexStartMessage(settings.Pid));

                DoPostStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "inventor"), "inventor");
            }
            catch (GTHasNoValidLicenseException)
            { }

            Logger.Info("Inventor started");
        }
    }
}
