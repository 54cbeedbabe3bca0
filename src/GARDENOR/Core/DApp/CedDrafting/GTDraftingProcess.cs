/*
 * Prepares and launches Drafting. OnDoValidate sets the folder names and environment variables,
 * using the overloads that collect messages into a local bag that starts with header lines.
 * OnBeforeDo sets the working directory, applies the same variable setup, and then resolves the
 * variables. OnDo writes a batch file that calls the executable, tidies PATH, starts the process
 * through a GTStartBehavior, and then announces the start. A missing license ends OnDo quietly.
 */
using System;
using System.Collections.Concurrent;
using Database.Model;
using Database.Model.Templates.System;
using NLog;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Util;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using System.Collections.Generic;
using System.Linq;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Const;
using Shared.Enums;
using GARDENOR.Shared.DApp.CedDrafting.UI;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.CedDrafting {
    public class GTDraftingProcess : GTGenericProcessTask<GTDraftingApp, GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTDraftingViewModelHandler, GTAutoProjectLicenseContext> {
        protected override void OnDoValidate(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj, GTDraftingApp app) {
            var errMsg = new ConcurrentBag<string> {
                "**********",
                "\tStart configure Drafting process environment"
            };

            // These three names are set before the environment helpers below run.
            ProjectDir = "ced_drafting";
            DataFolder = "ced_drafting";
            ApplicationFolder = "ced_drafting";

            SetEnvsFromPrj(prj.Prj, errMsg);
            SetEnvsUserAlias(errMsg);

            SetEnvironmentVariable("GARDENOR_PROJECT_NAME", prj.Prj.TxtProjectName, errMsg);
            SetEnvironmentVariable("GARDENOR_PROJECT_DIR", GTAppUtil.GetProjectFolder("ced_drafting", "ced_drafting"), errMsg);
            SetEnvironmentVariable("GARDENOR_PROJECT_DIR_NAME", "ced_drafting", errMsg);
            SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "ced_drafting", errMsg);
            AddGlobalAndProjectEnvVariables(prj.Prj.IntProjectId, prj, app, errMsg);
        }

        public override void OnBeforeDo(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj, GTDraftingApp app) {
            // Debug projects start in LogConfigDir, and all other projects start in the
            // installation folder from the definition.
            Process.StartInfo.WorkingDirectory = prj.IsDebug ? LogConfigDir : app.GetExecutionDir();
            OnBeforeDo();

            SetEnvsFromPrj(prj.Prj);
            SetEnvsUserAlias();
            SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, "ced_drafting");
            AddGlobalAndProjectEnvVariables(prj.Prj.IntProjectId, prj, app);
            // Runs last, after every variable has been added by the calls above.
            ResolveEnvVariables();
        }

        public override void OnDo(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj, GTDraftingApp app) {
            prj.SendProgressDetail("Starting CoCreate Drafting");

            // The same file name goes both to GTStartBehavior and to WriteBatchFile, so the
            // behaviour starts the batch that is written below.
            var randomBatchFile = GTAppUtil.GetRandomBatchFile();

            // Only GTHasNoValidLicenseException is caught, and it skips the start message and log
            // line. Any other exception propagates to the caller.
            try {
                var behavior = new GTStartBehavior<GTAutoProjectLicenseContext>(prj.Prj.IntProjectId, prj.LicenseContext, null,
                    randomBatchFile, "me10f", GTAppStates.DraftingFound, "", prj.SendProgressDetail);
                var executionDir = app.GetExecutionDir();

                Logger.Info("Working directory: {0}", executionDir);
                Logger.Debug("Start batch : {0}", randomBatchFile);

                // Backslashes are doubled. For example, C:\Users\a\log.txt becomes
                // C:\\Users\\a\\log.txt.
                var prjLogFile = System.IO.Path.Combine(GTAppUtil.GetUserHome(), GTGlobals.LogfileName).Replace("\\", "\\\\");
                var prjEnvFile = GTAppUtil.GetProjectFolder("ced_drafting", "ced_drafting");
                var stdFolder = GTAppUtil.GetStandardFolder("ced_drafting");
                // Unit folders are passed only when units are enabled, and otherwise an empty list
                // is passed.
                IList<string> paths = GTGlobals.UseUnits() ? GTAppUtil.GetCurrentUnitFolders("ced_drafting").ToList() : new List<string>(0);
                // The user folder is passed only with HasAdvExtLic, and otherwise an empty string
                // is passed.
                var userEnvFile = GTGlobals.HasAdvExtLic ? GTAppUtil.GetCurrentUserFolder("ced_drafting") : string.Empty;

                // Quoting the executable path in the call line keeps paths with spaces intact for
                // cmd.
                WriteBatchFile(false, executionDir, randomBatchFile, "call \"" + app.GetExecutionFile() + "\"", prjLogFile, prjEnvFile, stdFolder, paths, userEnvFile, string.Empty, "Creo Elements/Direct Drafting", false);

                // Replace makes one pass without overlap, so "a;;b;" becomes "a;b;" and the trim
                // below gives "a;b". A run of three semicolons still leaves two. A null PATH stays
                // null because of ?..
                Process.StartInfo.EnvironmentVariables["PATH"] =
                    Process.StartInfo.EnvironmentVariables["PATH"]?.Replace(";;", ";");
                Process.StartInfo.EnvironmentVariables["PATH"] =
                    Process.StartInfo.EnvironmentVariables["PATH"]?.TrimEnd(';');

                Process.Start(behavior, prj.StarterLicenseContext, false);

                // Sent only after Process.Start returns without throwing.
                GTMessenger.Send(new JalleMexStartMessage(prj.Prj.IntProjectId));
                Logger.Info("CoCreate Drafting started");
            }
            catch (GTHasNoValidLicenseException) {
            }
        }
    }
}
