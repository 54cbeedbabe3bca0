/*
 * Prepares and launches the SolidWorks process for one project. Validation resolves the project,
 * data and working folders and reads the license server from the registry. It then sets
 * environment variables and collects a log line for each step, writing the log out even when a
 * step fails. Before-start repeats the environment setup without logging and runs the pre-start
 * batches. Start writes a random batch file that can import a saved config.sldreg before calling
 * SolidWorks or an external command. It then launches the process, announces its process id and
 * runs the post-start batches.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DApp.SolidWorks;
using GARDENOR.Shared.DApp.SolidWorks.UI;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Util;
using Microsoft.Win32;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;


namespace GARDENOR.Core.DApp.SolidWorks
{
    public class GTSolidWorksProcess : GTGenericProcessTask<GTSolidWorksApp, IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext>
    {
        protected override void OnDoValidate(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            // A ConcurrentBag makes no promise about order, so the logged lines may not come out
            // in the order they were added.
            ConcurrentBag<string> messages = new ConcurrentBag<string>
            {
                "**********",
                "\tStart configure SolidWorks process environment"
            };
            try
            {                            
                ProjectDir = prj.Prj.ProjectDir;
                // A data dir that is empty, or not rooted once resolved, is placed under the
                // solid_works app data folder. For example "data" becomes that folder plus "data",
                // while a rooted value is used exactly as stored, unresolved.
                var dataFolder = prj.Prj.DataDir.IsEmpty() || !Path.IsPathRooted(ResolveSetting(prj.Prj.DataDir))
                   ? Path.Combine(GTAppUtil.GetDataFolder("solid_works"), prj.Prj.DataDir ?? "")
                   : prj.Prj.DataDir;
                DataFolder = dataFolder;
                ApplicationFolder = "solid_works";

                // LicServers is set from the registry, and stays untouched when the key is
                // missing.
                GetLicenseServer(app);

                // An empty startup folder falls back to the SolidWorks execution directory, and
                // later start steps read this value.
                app.WorkingDir = prj.Prj.StartupFolder.IsEmpty() ? app.GetExecutionDir() : prj.Prj.StartupFolder;
                messages.Add("\tUsing working directory " + app.WorkingDir);
                SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "solid_works", messages);


                // Two variables are set: the raw user config dir and its resolved form.
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR", prj.SysEnv.UserConfigDir, messages);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR_ESCAPED",
                    app.ResolveSetting(prj.SysEnv.UserConfigDir), messages);

                AddGlobalAndProjectEnvVariables(prj.Prj.ProjectId, prj, app, messages);

                ((GTSolidWorksProject)prj).CheckBorrowing(app);
         
            }
            catch (System.Exception e)
            {
                // Any failure is logged and rethrown as ERR-5 with an error severity.
                // GTSolidWorksApp.OnValidate catches and records it.
                Logger.Error(e.Message);
                throw new GTValidationException("ERR-5", "Error during validation " + e.Message,
                    GTErrorObject.GTSeverity.Error);
            }
            finally
            {
                // The closing lines sit in finally, so the log is written for failed validations
                // too.
                messages.Add("**********");
                messages.Add("\tFinished configure SolidWorks process environment");
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.SolidWorks,messages);
            }
        }

        public override void OnBeforeDo(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            // Failures here are only logged. The start goes on, with whatever environment was set
            // before the exception.
            try
            {
                OnBeforeDo();
                SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "solid_works", null);

                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR", prj.SysEnv.UserConfigDir, null);
                SetEnvironmentVariable("GARDENOR_USER_CONFIG_DIR_ESCAPED",
                    app.ResolveSetting(prj.SysEnv.UserConfigDir), null);

                AddGlobalAndProjectEnvVariables(prj.Prj.ProjectId, prj, app, null);

                // Pre-start batches come from the project's solid_works folder.
                DoPreStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "solid_works"), "solid_works", false);
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
        }

        public override void OnDo(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj,GTSolidWorksApp app)
        {
            prj.SendProgressDetail("Starting SolidWorks");

            try
            {
                var batchFile = GTAppUtil.GetRandomBatchFile();

                var configSldReg = System.IO.Path.Combine(GTAppUtil.GetTempFolder(), "config.sldreg");

                // The reg import line is written only when a config.sldreg exists in the temp
                // folder and CopySldReg is Yes. The false flag makes the writer overwrite rather
                // than append.
                if (File.Exists(configSldReg)&& prj.SysEnv.CopySldReg== GTYesNo.Yes)
                {
                    using (TextWriter file = new StreamWriter(batchFile, false, System.Text.Encoding.ASCII, 65536))
                    {
                        file.WriteLine("reg import \"" + configSldReg + "\"");
                    }
                }

                string swDir = app.GetExecutionDir();

                // UseExternStart equal to 1 runs the configured external command with its
                // arguments. Any other value calls the SolidWorks executable directly.
                string runCmd = prj.Prj.UseExternStart==1 ? $"call \"{prj.Prj.ExternStartCmd}\" {prj.Prj.ExternStartCmdArgs}": $"call \"{app.GetExecutionFile()}\"";

                // Debug projects run in the log config directory. Otherwise the working directory
                // is used, or the execution directory when the working directory is null.
                var execDir = prj.IsDebug ? LogConfigDir : app.WorkingDir ?? swDir;

                var startBehavior =
                    new GTStartBehavior<GTSolidWorksLicenseContext>(prj.Prj.ProjectId,prj.LicenseContext, swDir, batchFile, "SLDWORKS", GTAppStates.SolidWorksFound, "",
                        prj.SendProgressDetail, false, 50000, 1);

                var logfile = System.IO.Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.LogfileName).Replace("\\", "\\\\");

                var projectFolder = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "solid_works");
                var stdFolder = GTAppUtil.GetStandardFolder("solid_works");
                // Unit folders are passed only when units are in use, and an empty list otherwise.
                // The user folder is likewise empty without the advanced extension licence.
                var units = GTGlobals.UseUnits() ? GTAppUtil.GetCurrentUnitFolders("solid_works").ToList() : new System.Collections.Generic.List<string>(0);

                var currentUserFolder = GTGlobals.HasAdvExtLic
                    ? GTAppUtil.GetCurrentUserFolder("solid_works")
                    : string.Empty;

                WriteBatchFile(prj.SysEnv.EnableStopBatches == GTYesNo.Yes, execDir, batchFile, runCmd,
                    logfile, projectFolder, stdFolder, units, currentUserFolder, string.Empty, "SolidWorks", true);



                // The last argument is true when stop batches are disabled.
                Process.Start(startBehavior, prj.StarterLicenseContext,prj.SysEnv.EnableStopBatches != GTYesNo.Yes);
              
                GTMessenger.Send(new JalleMexStartMessage(startBehavior.Pid));

                DoPostStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "solid_works"), "solid_works", false);
            }
            catch (GTHasNoValidLicenseException)
            {
            }

            Logger.Info("SolidWorks started");
        }

        private void GetLicenseServer(GTSolidWorksApp app)
        {
            RegistryKey registryKey = GTRegistryReaderUtil.ReadLocalMachine("SOFTWARE\\FLEXlm License Manager");
            if(registryKey==null)return;

            // A missing value gives null, which still overwrites any earlier LicServers.
            var licenseServer = registryKey.GetValue("SW_D_LICENSE_FILE")?.ToString();
            app.LicServers = licenseServer;


        }
    }
}
