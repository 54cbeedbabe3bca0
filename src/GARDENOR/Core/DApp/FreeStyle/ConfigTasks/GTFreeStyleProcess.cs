/*
 * Prepares and launches an external program for a FreeStyle project in three steps, which
 * GTFreeStyleApp drives in order. OnDoValidate sets the project and data folders and applies the
 * environment settings while logging them into a bag. It also settles the working directory and
 * flags a rooted executable path that does not exist. OnBeforeDo applies the same environment
 * settings again without logging, then resolves them. OnDo writes a temporary batch file that
 * calls the executable, cleans PATH, starts it through a start behaviour and announces the start.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Messages;
using GARDENOR.Shared.DApp.FreeStyle.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using NLog;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Core.DApp.FreeStyle.ConfigTasks
{
    public class GTFreeStyleProcess : GTGenericProcessTask<GTFreeStyleApp, GTFreeStyleProjectDto,
        IGTFreestyleSystemEnvs, GTFreeStyleViewModelHandler, GTFreeStyleLicenseContext>
    {
        protected override void OnDoValidate(
            IGTBasicProject<GTFreeStyleProjectDto, IGTFreestyleSystemEnvs, GTFreeStyleLicenseContext> prj,
            GTFreeStyleApp app)
        {
            // Admin sessions skip every step below, including the check for a missing executable.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin)) return;

            ProjectDir = prj.Prj.ProjectDir;

            // A DataDir whose resolved form is rooted is stored unresolved; any other value,
            // including null, goes under the application data folder, so "data" becomes <data
            // folder>\data.
            var dataDir = (!prj.Prj.DataDir.IsEmpty() && Path.IsPathRooted(ResolveSetting(prj.Prj.DataDir))) ? prj.Prj.DataDir : Path.Combine(GTAppUtil.GetDataFolder("application"), prj.Prj.DataDir ?? "");
            DataFolder = dataDir;
            ApplicationFolder = "application";

            // The bag is handed to every environment setter below, while OnBeforeDo repeats the
            // same calls with null instead.
            var envVars = new ConcurrentBag<string>
            {
                "**********", "\tStart configure process environment for apps project"
            };

            SetEnvsFromPrj(prj.Prj, envVars);
            SetEnvsUserAlias(envVars);

            SetEnvironmentVariable("GARDENOR_PROJECT_NAME", prj.Prj.ProjectName, envVars);
            SetEnvironmentVariable("GARDENOR_PROJECT_DIR", GTAppUtil.GetProjectFolder("application", "application"),
                envVars);
            SetEnvironmentVariable("GARDENOR_PROJECT_DIR_NAME", "application", envVars);

            SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "application", envVars);
            AddGlobalAndProjectEnvVariables(prj.Prj.IntId, prj, app, envVars);

            // An empty working directory becomes the user home, and a set but missing one falls
            // back to it with a warning; OnBeforeDo later overwrites it anyway.
            if (Process.StartInfo.WorkingDirectory.IsEmpty())
                Process.StartInfo.WorkingDirectory = GTAppUtil.GetUserHome();
            else if (!GTFileUtil.DirectoryExists(Process.StartInfo.WorkingDirectory))
            {
                Logger.Warn("Working Directory {0} for project {1} not found, fall back to {2}",
                    Process.StartInfo.WorkingDirectory, prj.Prj.ProjectName, GTAppUtil.GetUserHome());
                Process.StartInfo.WorkingDirectory = GTAppUtil.GetUserHome();
            }
            // Only rooted paths are checked, so a bare file name never raises the "-2" error here.
            var exePath = app.ResolveSetting(app.GetExecutionFile());
            if (Path.IsPathRooted(exePath) && !File.Exists(exePath))
                app.SetError(new GTErrorObject("-2", "Executable not found", GTErrorObject.GTSeverity.Error));
        }

        public override void OnBeforeDo(
            IGTBasicProject<GTFreeStyleProjectDto, IGTFreestyleSystemEnvs, GTFreeStyleLicenseContext> prj,
            GTFreeStyleApp app)
        {
            // Debug runs start in LogConfigDir, and normal runs in the app's execution directory,
            // which is never empty because GTFreeStyleApp falls back to the current directory.
            Process.StartInfo.WorkingDirectory = prj.IsDebug ? LogConfigDir : app.GetExecutionDir();
            OnBeforeDo();

            SetEnvsFromPrj(prj.Prj, null);
            SetEnvsUserAlias(null);
            SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "application", null);
            AddGlobalAndProjectEnvVariables(prj.Prj.IntId, prj, app, null);

            // Runs only after all four setters have placed their values.
            ResolveEnvVariables();
        }

        public override void OnDo(
            IGTBasicProject<GTFreeStyleProjectDto, IGTFreestyleSystemEnvs, GTFreeStyleLicenseContext> prj,
            GTFreeStyleApp app)
        {
            prj.SendProgressDetail("Starting FreeStyle");
            var startBatchName = GetTempFile();
            var execFile = app.ResolveSetting(app.GetExecutionFile());
            var execDir = app.ResolveSetting(app.GetExecutionDir());
            
            Logger.Info("Starting with command {0}", execFile);
            Logger.Info("Starting with command args {0}", prj.Prj.CommandArgs);
            Logger.Info("Working directory: {0}", execDir);
            Logger.Info("Start batch : {0}", startBatchName);

            // Collapses doubled separators and drops trailing ones, so "C:\a;;C:\b;" becomes
            // "C:\a;C:\b".
            Process.StartInfo.EnvironmentVariables["PATH"] = Process.StartInfo.EnvironmentVariables["PATH"].Replace(";;", ";")
                .TrimEnd(';');
            Process.StartInfo.Arguments = prj.Prj.CommandArgs;

            try
            {
                // Backslashes are doubled, so C:\Users\x becomes C:\\Users\\x in the value passed
                // to the batch file.
                var logfile = Path.Combine(GTAppUtil.GetUserHome(), GTAbstractGlobals.LogfileName).Replace("\\", "\\\\");

                var startBehavior = new GTStartBehavior<GTFreeStyleLicenseContext>(prj.Prj.IntId, prj.LicenseContext, execDir, startBatchName,
                    string.Empty, GTAppStates.DoNotSend, "", prj.SendProgressDetail, false, 50000, 1);

                var execDirWrapped = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "application");
                var firstUnitFolder = GTAppUtil.GetStandardFolder("application");
                // Unit folders are added only when units are in use, and the user folder only with
                // the advanced extension licence that JalleMexBuilder records in HasAdvExtLic.
                var unitFolders = GTGlobals.UseUnits()
                    ? GTAppUtil.GetCurrentUnitFolders("application").ToList()
                    : new List<string>(0);
                var userFolder = GTGlobals.HasAdvExtLic ? GTAppUtil.GetCurrentUserFolder("application") : string.Empty;

                // Only the executable is quoted and the arguments are appended raw, for example
                // call "C:\tools\app.exe" -x.
                var run = $@"call ""{execFile}"" {prj.Prj.CommandArgs}";
                WriteBatchFile(false, execDir, startBatchName, run, logfile, execDirWrapped, firstUnitFolder,
                    unitFolders, userFolder, string.Empty, "App", false);
                // PATH is cleaned once more after the batch file is written and before the start.
                Process.StartInfo.EnvironmentVariables["PATH"] = Process.StartInfo.EnvironmentVariables["PATH"]
                    .Replace(";;", ";").TrimEnd(';');
                Process.Start(startBehavior, prj.StarterLicenseContext, false);

                // Reached only when Start returns without throwing. A missing licence lands in the
                // empty catch, so neither this message nor the log line is produced.
                GTMessenger.Send(new JalleMexStartMessage(prj.Prj.IntId));

                Logger.Info("FreeStyle started");
            }
            catch (GTHasNoValidLicenseException)
            {
            }
        }
    }
}
