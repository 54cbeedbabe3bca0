/*
 * Configures and starts an AutoCAD process for one project. OnDoValidate sets up the project, data
 * and working directories and the environment variables, and records each step in a message log
 * tied to the project. OnBeforeDo sets the same environment variables again without logging, then
 * runs the pre-start batches. OnDo writes a random batch file that holds the start command and the
 * folder list, launches it through a start behavior under the starter license, sends the process
 * id, and then runs the post-start batches. OnDo reads app.WorkingDir, so OnDoValidate should run
 * first; otherwise the working directory falls back to the execution directory.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.AutoCad.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GARDENOR.Core.DApp.AutoCad.ConfigTasks
{
    using global::Shared;
    using global::Shared.AppStatus;
    using global::Shared.DApp;
    using global::Shared.DApp.Generic;
    using global::Shared.Enums;
    using global::Shared.Extensions;
    using global::Shared.Messages;
    using global::Shared.Messages.Impl;
    using global::Shared.Util;

    /// <summary> Defines the <see cref="GTAutoCadProcess" />. </summary>
    public class GTAutoCadProcess : GTGenericProcessTask<GTAutoCadApp, IGTAcadProject, IGTAcadSystemEnvs,
        GTAutoCadViewModelHandler,
        GTAutoProjectLicenseContext>
    {


        /// <summary> The OnDoValidate. </summary>
        /// <param name="prj">The prj<see cref="IGTBasicProject{IGTAcadProject, IGTAcadSystemEnvs, GTAutoProjectLicenseContext}"/>. </param>
        /// <param name="app">The app<see cref="GTAutoCadApp"/>. </param>
        /// <exception cref="GTValidationException">Thrown when there is an exception during validation </exception>
        protected override void OnDoValidate(IGTBasicProject<IGTAcadProject, IGTAcadSystemEnvs, GTAutoProjectLicenseContext> prj, GTAutoCadApp app)
        {
            var appId = app.AppDefinition.AppId;
            // The collected lines are only handed to JalleMexLogger in the finally block, so they
            // are sent whether validation succeeds or fails. ConcurrentBag gives no ordering
            // promise when it is enumerated.
            var log = new ConcurrentBag<String>
            {
                "**********",
                "\tStart configure " + GTEnumHelperUtil.GetStringAttribute(appId) + " process environment"
            };
            try
            {
                // ProjectDir, DataFolder and ApplicationFolder are shared state of the base task
                // that later steps read.
                ProjectDir = prj.Prj.ProjectDir;
                // A relative or empty DataDir goes under the "auto_cad" data folder. For example,
                // "proj1" becomes GetDataFolder("auto_cad")/proj1, and a null value gives the data
                // folder itself. The rooted test looks at the resolved setting, but the rooted
                // branch keeps the unresolved DataDir text.
                var dataDir = prj.Prj.DataDir.IsEmpty() || !Path.IsPathRooted(ResolveSetting(prj.Prj.DataDir))
                    ? Path.Combine(GTAppUtil.GetDataFolder("auto_cad"), prj.Prj.DataDir ?? "")
                    : prj.Prj.DataDir;

                DataFolder = dataDir;
                ApplicationFolder = "auto_cad";

                // With an empty StartupFolder the app's execution directory becomes the working
                // directory.
                app.WorkingDir = prj.Prj.StartupFolder.IsEmpty() ? app.GetExecutionDir() : prj.Prj.StartupFolder;
                log.Add("\tUsing working directory " + app.WorkingDir);


                // The log is passed in so the helpers can add their own lines to it. OnBeforeDo
                // passes null here instead.
                SetElrotraEnvVariables(prj, GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>(), app, "auto_cad", log);
                AddGlobalAndProjectEnvVariables(prj.Prj.ProjectId, prj, app, log);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                // Any failure is logged and then raised again as a GTValidationException with code
                // "ERR-5" and Error severity. The finally block still closes and sends the log.
                throw new GTValidationException("ERR-5", "Error during validation " + ex.Message,
                    GTErrorObject.GTSeverity.Error);
            }
            finally
            {
                log.Add("**********");
                log.Add("\tFinished configure " + GTEnumHelperUtil.GetStringAttribute(appId) + " process environment");
                JalleMexLogger
                    .GetInstance()
                    .AddMessage(prj.Prj.ProjectId, JalleMexType.AutoCad, log);
            }
        }

        /// <summary> The OnBeforeDo. </summary>
        /// <param name="prj">The prj<see cref="IGTBasicProject{IGTAcadProject, IGTAcadSystemEnvs, GTAutoProjectLicenseContext}"/>. </param>
        /// <param name="app">The app<see cref="GTAutoCadApp"/>. </param>
        public override void OnBeforeDo(IGTBasicProject<IGTAcadProject, IGTAcadSystemEnvs,
            GTAutoProjectLicenseContext> prj,
            GTAutoCadApp app)
        {
            try
            {
                OnBeforeDo();
                // These are the same variable setups as in validation, with no log, so they are
                // applied again just before the start.
                SetElrotraEnvVariables(prj, GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>(), app, "auto_cad",null);
                AddGlobalAndProjectEnvVariables(prj.Prj.ProjectId, prj, app, null);
                DoPreStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "auto_cad"), "auto_cad");
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, so OnDo still runs after a failed pre-start
                // step.
                Logger.Error(ex);
            }
        }

        /// <summary> The OnDo. </summary>
        /// <param name="prj">The prj<see cref="IGTBasicProject{IGTAcadProject, IGTAcadSystemEnvs, GTAutoProjectLicenseContext}"/>. </param>
        /// <param name="app">The app<see cref="GTAutoCadApp"/>. </param>
        public override void OnDo(IGTBasicProject<IGTAcadProject, IGTAcadSystemEnvs, GTAutoProjectLicenseContext> prj, GTAutoCadApp app)
        {
            var appId = app.AppDefinition.AppId;
            prj.SendProgressDetail("Starting " + GTEnumHelperUtil.GetStringAttribute(appId));
            try
            {
                // The random batch file path is written by WriteBatchFile below and then run by
                // the start behavior, so the file must be written before Process.Start.
                var cMdArgment = GTAppUtil.GetRandomBatchFile();
                var appFolder = app.GetExecutionDir();
                // The external command is used only when UseExternStart is exactly 1. Any other
                // value uses the start string from the app definition's strategy.
                var startString = prj.Prj.UseExternStart == 1
                    ? $"call \"{prj.Prj.ExternStartCmd}\" {prj.Prj.ExternStartCmdArgs}"
                    : app.AppDefinition.GetAutoCadStartString();
                // In debug mode the batch file starts in LogConfigDir. Otherwise it uses the
                // working directory set during validation, or the execution directory if that is
                // null.
                var startWdir = !prj.IsDebug
                    ? app.WorkingDir ?? appFolder
                    : LogConfigDir;
                // The behavior ties the start to the project id, the license context, the
                // executable folder, the batch file and the "acad" process name. It also reports
                // progress through SendProgressDetail.
                GTStartBehavior<GTAutoProjectLicenseContext> behavior = new(prj.Prj.ProjectId, prj.LicenseContext, appFolder, cMdArgment, "acad",
                    GTAppStates.AutoCadFound,
                    "",
                    prj.SendProgressDetail);
                // Each backslash in the log file path is doubled, so a path such as C:\Users\x
                // becomes C:\\Users\\x.
                var assemblyResult = Path.Combine(GTAppUtil.GetUserHome(), GTAbstractGlobals.LogfileName).Replace("\\", "\\\\");
                var gtFolder = GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "auto_cad");
                var stdFolder = GTAppUtil.GetStandardFolder("auto_cad");
                // Unit folders are added only when units are in use; otherwise an empty list is
                // passed. Likewise, the user folder is an empty string unless the advanced
                // extension license is present.
                var secFolder = GTGlobals.UseUnits()
                    ? GTAppUtil.GetCurrentUnitFolders("auto_cad").ToList()
                    : new List<String>(0);
                var usrFolder = GTGlobals.HasAdvExtLic ? GTAppUtil.GetCurrentUserFolder("auto_cad") : string.Empty;

                WriteBatchFile(
                    false,
                    startWdir,
                    cMdArgment,
                    startString,
                    assemblyResult,
                    gtFolder,
                    stdFolder,
                    secFolder,
                    usrFolder,
                    String.Empty,
                    GTEnumHelperUtil.GetStringAttribute(appId), false);

                Process.Start(behavior, prj.StarterLicenseContext);
                // behavior.Pid is read after the start and sent to listeners.
                GTMessenger.Send(new JalleMexStartMessage(behavior.Pid));
                
                DoPostStartBatches(GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, "auto_cad"), "auto_cad");
            }
            catch (GTHasNoValidLicenseException)
            {
                // ignored
            }

            Logger.Info("{0} started", GTEnumHelperUtil.GetStringAttribute(appId));
        }
    }

}
