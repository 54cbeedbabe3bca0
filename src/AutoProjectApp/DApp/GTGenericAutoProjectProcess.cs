/*
 * Runs a named external application as a process task. On validation, the subclass's Configure
 * runs first. Then environment variables are set from the project, the user alias, the project
 * name and folders, and global and project settings, with each step recorded in a log bag. Before
 * running, the working directory is chosen, the same setters run again without logging, and the
 * variables are resolved. OnDo writes a randomly named batch file that calls the application's
 * executable, tidies PATH and starts the process, then sends a start message carrying Id. A small
 * license context with a fixed feature string is also defined here.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GARDENOR;
using GARDENOR.Shared;
using GARDENOR.Shared.DApp;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.AppStatus;
using System.Diagnostics;

using GARDENOR.Shared.Util;
using Shared.License;
using Database.Model.Templates.System;
using GARDENOR.Shared.Messages;
using Shared.Messages.Impl;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared;
using Shared.Util;
using Shared.AppStatus;

namespace AutoProjectApp.DApp
{
    public abstract class GTGenericAutoProjectProcess<A, P, S, M, Lc> : GTGenericProcessTask<A, P, S, M, Lc>
        where A : class, IGTApp<P, S, M, Lc>
        where P : class, IJalleMexConfiguration
        where S : class, IGTHasStandardSystemEnvs
        where M : class, IGTViewModelHandler
        where Lc : GTAbstractLicenseContext
    {
        private readonly string _name;
        protected long Id;
        protected Lc LicenseContext;



        /// <summary>
        /// All three folder properties start as the same application directory; _name labels
        /// progress text, log lines and the batch file.
        /// </summary>
        protected GTGenericAutoProjectProcess(string applicationDir, string name)
        {
            ProjectDir = applicationDir;
            DataFolder = applicationDir;
            ApplicationFolder = applicationDir;
            _name = name;
        }


        /// <summary>
        /// Called first in OnDoValidate, so its effects come before every environment step there.
        /// </summary>
        protected abstract void Configure(IGTBasicProject<P, S, Lc> prj, A app);


        protected override void OnDoValidate(IGTBasicProject<P, S, Lc> prj, A app)
        {
            Configure(prj, app);

            // The bag opens with a separator and a heading line; each setter below appends its own
            // entries.
            ConcurrentBag<string> processLog = new ConcurrentBag<string> { "**********", "\tStart configure " + _name + " process environment" };
            SetEnvsFromPrj(prj.Prj, processLog);
            SetEnvsUserAlias(processLog);
            SetEnvironmentVariable("GARDENOR_PROJECT_NAME", _name, processLog);
            SetEnvironmentVariable("GARDENOR_PROJECT_DIR", GTAppUtil.GetProjectFolder(ApplicationFolder, ApplicationFolder), processLog);
            SetEnvironmentVariable("GARDENOR_PROJECT_DIR_NAME", ApplicationFolder, processLog);
            SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, ApplicationFolder, processLog);
            AddGlobalAndProjectEnvVariables(Id, prj, app, processLog);
        }

        public override void OnBeforeDo(IGTBasicProject<P, S, Lc> prj, A app)
        {
            // In debug mode the process runs from the log configuration directory instead of the
            // application's execution directory.
            Process.StartInfo.WorkingDirectory = prj.IsDebug ? LogConfigDir : app.GetExecutionDir();
            OnBeforeDo();
            // These are the same setters as in validation, but with a null log so nothing is
            // recorded; ResolveEnvVariables runs only after all of them.
            SetEnvsFromPrj(prj.Prj, null);
            SetEnvsUserAlias(null);
            SetElrotraEnvVariables(prj, prj.SysEnv.StandardSystemEnvs, app, ApplicationFolder, null);
            AddGlobalAndProjectEnvVariables(Id, prj, app, null);
            ResolveEnvVariables();
        }

        public override void OnDo(IGTBasicProject<P, S, Lc> prj, A app)
        {
            prj.SendProgressDetail("Starting " + _name);
            string winBatch = GTAppUtil.GetRandomBatchFile();
            try
            {
                GTStartBehavior<Lc> startBehavior = new GTStartBehavior<Lc>(Id, LicenseContext, null, winBatch,
                    "pview.exe", GTAppStates.CreoViewFound, "", prj.SendProgressDetail, false, 50000, 1);
                string wrkDir = app.GetExecutionDir();

                Logger.Info(@"Working directory: {0}", wrkDir);
                Logger.Debug(@"Start batch : {0}", winBatch);

                // Backslashes are doubled before the path goes into the batch file, e.g.
                // C:\Users\x becomes C:\\Users\\x.
                var logfile = Path.Combine(GTAppUtil.GetUserHome(), GTAbstractGlobals.LogfileName).Replace("\\", @"\\");
                var projectFolder = GTAppUtil.GetProjectFolder(ApplicationFolder, ApplicationFolder);
                var standardFolder = GTAppUtil.GetStandardFolder(ApplicationFolder);
                // Unit folders are gathered only when units are in use, otherwise an empty list;
                // the customer folder stays empty without the extended license.
                IList<string> unitFolders = GTGlobals.UseUnits() ? GTAppUtil.GetCurrentUnitFolders(ApplicationFolder).ToList() : new List<string>(0);
                var customerFolder = GTGlobals.HasAdvExtLic ? GTAppUtil.GetCurrentUserFolder(ApplicationFolder) : string.Empty;

                // %* forwards every argument given to the batch file on to the executable.
                var execLine = "call \"" + app.GetExecutionFile() + "\" %*";

                base.WriteBatchFile(false, wrkDir, winBatch, execLine, logfile, projectFolder, standardFolder,
                    unitFolders, customerFolder, string.Empty, _name, false);

                // One pass collapses doubled separators and trims trailing ones, e.g. "a;;b;"
                // becomes "a;b".
                Process.StartInfo.EnvironmentVariables["PATH"] =
                    Process.StartInfo.EnvironmentVariables["PATH"].Replace(";;", ";").TrimEnd(';');

                Process.Start(startBehavior, prj.StarterLicenseContext, false);

                GTMessenger.Send(new JalleMexStartMessage(Id));
                Logger.Info(" " + _name + " started");
            }
            catch (GTHasNoValidLicenseException)
            {
            }
        }
    }

    /// <summary>
    /// License context whose education check always returns false and whose feature name is fixed.
    /// </summary>
    public class GTFreeStyleLicenseContext : GTAbstractLicenseContext
    {
        public GTFreeStyleLicenseContext()
        {
            CheckEducationFunction = () => false;
        }

        public override string GetFeature() => "gardenor_apps";
    }
}
