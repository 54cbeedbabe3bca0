using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Database.Model.Templates.System;
using GARDENOR.Shared.Const;
using GARDENOR.Shared.DApp.Generic.ConfigTasks;
using GARDENOR.Shared.DB;
using Shared;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.License;
using Shared.Util;

namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// The process of a project start: it gathers the environment of the CAD program in the start
    /// info of a licensed process, writes the start batch file and starts it. The environment of
    /// this program itself is never changed.
    /// </summary>
    public abstract class GTGenericProcessTask<A, P, S, M, Lc> : GTGenericTask<A, P, S, M, Lc>, IDisposable
        where A : class, IGTApp<P, S, M, Lc>
        where P : class, IJalleMexConfiguration
        where S : class, IGTHasStandardSystemEnvs
        where M : class, IGTViewModelHandler
        where Lc : GTAbstractLicenseContext
    {
        private static readonly Regex Placeholder = new Regex("%([^%\\s]+)%");

        protected GTGenericProcessTask()
        {
            Process.StartInfo.UseShellExecute = false;
            Process.StartInfo.CreateNoWindow = true;
        }

        protected GTLicensedProcess<Lc> Process { get; } = new GTLicensedProcess<Lc>();

        /// <summary>
        /// The folder of the application below the root folder, e.g. "parametric".
        /// </summary>
        protected string ApplicationFolder { get; set; }

        /// <summary>
        /// The name of the project folder.
        /// </summary>
        protected string ProjectDir { get; set; }

        protected string DataFolder { get; set; }

        private string _computerGroupName;
        private string _userGroupName;

        protected string ComputerGroupName { get => _computerGroupName ?? GTGlobals.ComputerGroupName; set => _computerGroupName = value; }

        protected string UserGroupName { get => _userGroupName ?? GTGlobals.UserGroupName; set => _userGroupName = value; }

        /// <summary>
        /// Where the batch file runs in debug mode: the user's home, beside the log files.
        /// </summary>
        protected string LogConfigDir => GTAppUtil.GetUserHome();

        public override void OnValidate(IGTBasicProject<P, S, Lc> prj, A app) => OnDoValidate(prj, app);

        protected abstract void OnDoValidate(IGTBasicProject<P, S, Lc> prj, A app);

        /// <summary>
        /// The preparation before the variables are set again for the start; the variables of the
        /// start info are kept.
        /// </summary>
        protected void OnBeforeDo()
        {
            Directory.CreateDirectory(GTAppUtil.GetTempFolder());
        }

        protected virtual void OnDo(GTStartBehavior<Lc> behavior, GTAbstractLicenseContext starterContext, bool delete)
        {
            Process.Start(behavior, starterContext, delete);
        }

        public void Configure(string executionDir, string executionFile)
        {
            Process.StartInfo.WorkingDirectory = executionDir;
            Process.StartInfo.FileName = executionFile;
        }

        /// <summary>
        /// Fills the %NAME% placeholders of a setting from the variables of the start, then from
        /// the environment of this program; unknown ones stay as written.
        /// </summary>
        public string ResolveSetting(string setting)
        {
            if (setting.IsEmpty()) return setting;

            var result = setting;
            for (var i = 0; i < 20 && Placeholder.IsMatch(result); i++)
            {
                var next = Placeholder.Replace(result, m =>
                {
                    var value = Process.StartInfo.EnvironmentVariables[m.Groups[1].Value];
                    return value == null || value.Contains(m.Value) ? m.Value : value;
                });
                if (next == result) break;
                result = next;
            }

            return Environment.ExpandEnvironmentVariables(result);
        }

        /// <summary>
        /// The root folder of the data: the sync destination when one is set, else the root of
        /// this installation.
        /// </summary>
        public static string DecideRootDir(string syncDestination) => syncDestination.IsEmpty() ? GTAppUtil.GetRootDir() : syncDestination;

        protected string GetTempFile() => GTAppUtil.GetRandomBatchFile();

        /// <summary>
        /// Sets a variable of the start; an empty value removes it.
        /// </summary>
        protected void SetEnvironmentVariable(string name, string value, ConcurrentBag<string> log = null)
        {
            if (value.IsEmpty())
                Process.StartInfo.EnvironmentVariables.Remove(name);
            else
                Process.StartInfo.EnvironmentVariables[name] = value;
            log?.Add("\tSet " + name + " " + value);
        }

        /// <summary>
        /// The variables every start gets: folders of the installation, the application and the
        /// project, the servers, the units and the groups.
        /// </summary>
        protected void SetElrotraEnvVariables(IGTBasicProject<P, S, Lc> prj, IGTStandardSystemEnvs standardSysEnvs, A app, string applicationFolder,
            ConcurrentBag<string> log = null)
        {
            var rootDir = DecideRootDir(ResolveSetting(standardSysEnvs?.SyncDestination));
            SetEnvironmentVariable(GTEnvNames.GardenorRootDir, rootDir, log);
            SetEnvironmentVariable(GTEnvNames.GardenorRootDirEscaped, ResolveSetting(rootDir), log);
            SetEnvironmentVariable(GTEnvNames.GardenorCfgLw, rootDir, log);
            SetEnvironmentVariable(GTEnvNames.Gtsdata, DataFolder, log);
            SetEnvironmentVariable(GTEnvNames.GtsdataEscaped, ResolveSetting(DataFolder), log);
            SetEnvironmentVariable(GTEnvNames.GardenorAppsDir, GTAppUtil.GetAppsFolder(applicationFolder), log);
            SetEnvironmentVariable(GTEnvNames.GardenorAppsDirEscaped, ResolveSetting(GTAppUtil.GetAppsFolder(applicationFolder)), log);
            SetEnvironmentVariable(GTEnvNames.ApplProjectDir, GTAppUtil.GetProjectFolder(ProjectDir, applicationFolder), log);
            SetEnvironmentVariable(GTEnvNames.GardenorProjectDirName, ProjectDir, log);
            SetEnvironmentVariable(GTEnvNames.GardenorExecutionDir, app.GetExecutionDir(), log);
            SetEnvironmentVariable(GTEnvNames.GardenorTemp, GTAppUtil.GetTempFolder(), log);
            SetEnvironmentVariable(GTEnvNames.GardenorServerDir, standardSysEnvs?.StoolsServer, log);
            SetEnvironmentVariable(GTEnvNames.GardenorServerDirEscaped, ResolveSetting(standardSysEnvs?.StoolsServer), log);
            SetEnvironmentVariable(GTEnvNames.GardenorUserLw, standardSysEnvs?.UserLw, log);
            SetEnvironmentVariable(GTEnvNames.GardenorNetLw, standardSysEnvs?.StoolsLw, log);
            SetEnvironmentVariable(GTEnvNames.GardenorComputerGroup, ComputerGroupName, log);
            SetEnvironmentVariable(GTEnvNames.GardenorUserGroup, UserGroupName, log);
            if (GTGlobals.UseUnits() && GTAbstractGlobals.CurrentUnits.Count > 0)
            {
                var unitDir = GTAppUtil.GetCurrentUnitFolders(applicationFolder).LastOrDefault();
                SetEnvironmentVariable(GTEnvNames.GardenorUnitName, GTAbstractGlobals.CurrentUnits.Last().Unit?.TxtUnitName, log);
                SetEnvironmentVariable(GTEnvNames.GardenorUnitDir, unitDir, log);
                SetEnvironmentVariable(GTEnvNames.GardenorUnitDirEscaped, ResolveSetting(unitDir), log);
            }
        }

        /// <summary>
        /// The variables added in the configurator, layer by layer: global, units, computer, user
        /// and project last, so that the project wins. Empty values are skipped.
        /// </summary>
        protected void AddGlobalAndProjectEnvVariables(long projectId, IGTBasicProject<P, S, Lc> prj, A app, ConcurrentBag<string> log = null)
        {
            var db = GTDataBase.GetInstance();
            var settings = db.GetEnvSettings(1).Select(x => (x.TxtParam, x.TxtParamValue)).ToList();
            if (GTGlobals.UseUnits())
                foreach (var unit in GTAbstractGlobals.CurrentUnits)
                    settings.AddRange(db.GetEnvSettingsForUnit(unit.Unit.IntId).Select(x => (x.TxtParam, x.TxtParamValue)));
            settings.AddRange(db.GetEnvSettingsForComputer(Environment.MachineName).Select(x => (x.TxtParam, x.TxtParamValue)));
            settings.AddRange(db.GetEnvSettingsForUser(GTAppUtil.GetUserName()).Select(x => (x.TxtParam, x.TxtParamValue)));
            settings.AddRange(db.GetPrjEnvSettings(projectId, prj.GetType()).Select(x => (x.TxtParam, x.TxtParamValue)));
            foreach (var (name, value) in settings.Where(x => !x.TxtParam.IsEmpty() && !x.TxtParamValue.IsEmpty()))
                SetEnvironmentVariable(name, ResolveSetting(value), log);
        }

        protected void SetEnvsFromPrj(P prj, ConcurrentBag<string> log = null)
        {
            SetEnvironmentVariable(GTEnvNames.GardenorProjectName, prj.ProjectName, log);
        }

        /// <summary>
        /// The aliases of the current user; the login name where the user has none.
        /// </summary>
        protected void SetEnvsUserAlias(ConcurrentBag<string> log = null)
        {
            var userName = GTAppUtil.GetUserName();
            var user = GTDataBase.GetInstance().GetUserByName(userName);
            SetEnvironmentVariable(GTEnvNames.GardenorUser, user?.TxtElrotraAlias.IsEmpty() == false ? user.TxtElrotraAlias : userName, log);
            SetEnvironmentVariable(GTEnvNames.GardenorUserLong, user?.TxtElrotraAliasLong.IsEmpty() == false ? user.TxtElrotraAliasLong : userName, log);
            SetEnvironmentVariable(GTEnvNames.GardenorUserShort, user?.TxtElrotraAliasShort.IsEmpty() == false ? user.TxtElrotraAliasShort : userName, log);
        }

        /// <summary>
        /// Fills the placeholders of every variable of the start, once all of them are set.
        /// </summary>
        protected void ResolveEnvVariables()
        {
            var variables = Process.StartInfo.EnvironmentVariables;
            foreach (var name in variables.Keys.Cast<string>().ToList())
                variables[name] = ResolveSetting(variables[name]);
        }

        /// <summary>
        /// The batch files named prefix*.bat of the standard folder, each current unit folder, the
        /// user folder and the project folder; in search mode the project folder is not searched.
        /// </summary>
        public void SearchBatchesFiles(string projectDir, bool searchmode, string prefix, string applicationFolder,
            out IEnumerable<string> standardStartFiles, out List<string> unitStartFiles,
            out IEnumerable<string> userStartFiles, out IEnumerable<string> projectStartFiles)
        {
            standardStartFiles = FindBatches(GTAppUtil.GetStandardFolder(applicationFolder), prefix);
            unitStartFiles = GTGlobals.UseUnits()
                ? GTAppUtil.GetCurrentUnitFolders(applicationFolder).SelectMany(x => FindBatches(x, prefix)).ToList()
                : new List<string>();
            userStartFiles = GTGlobals.HasAdvExtLic ? FindBatches(GTAppUtil.GetCurrentUserFolder(applicationFolder), prefix) : new List<string>();
            projectStartFiles = searchmode ? new List<string>() : FindBatches(projectDir, prefix);
        }

        protected void DoPreStartBatches(string projectFolder, string applicationFolder, bool searchMode = false) =>
            RunBatches(projectFolder, applicationFolder, searchMode, "prestart");

        protected void DoPostStartBatches(string projectFolder, string applicationFolder, bool searchMode = false) =>
            RunBatches(projectFolder, applicationFolder, searchMode, "poststart");

        /// <summary>
        /// Writes the start batch: it changes to the working folder, calls the start batches of
        /// the standard, unit, user and project folders, starts the program and, with stop batches
        /// enabled, calls the stop batches when the program returns.
        /// </summary>
        protected void WriteBatchFile(bool useStopBatches, string workingDir, string batchFile, string startCommand, string logFile, string projectFolder,
            string standardFolder, IList<string> unitFolders, string userFolder, string extraLine, string appDisplayName, bool append = false)
        {
            var folders = new[] { standardFolder }.Concat(unitFolders ?? new List<string>()).Concat(new[] { userFolder, projectFolder }).ToList();
            var text = new StringBuilder();
            if (!append) text.AppendLine("@echo off");
            text.AppendLine($"echo %DATE% %TIME% Start {appDisplayName} >> \"{logFile}\"");
            if (!workingDir.IsEmpty()) text.AppendLine($"cd /D \"{workingDir}\"");
            if (!extraLine.IsEmpty()) text.AppendLine(extraLine);
            foreach (var file in folders.SelectMany(x => FindBatches(x, "start")))
                text.AppendLine($"call \"{file}\"");
            text.AppendLine(startCommand);
            if (useStopBatches)
                foreach (var file in folders.SelectMany(x => FindBatches(x, "stop")))
                    text.AppendLine($"call \"{file}\"");
            if (append)
                File.AppendAllText(batchFile, text.ToString(), Encoding.Default);
            else
                File.WriteAllText(batchFile, text.ToString(), Encoding.Default);
        }

        public void Dispose()
        {
            Process.Dispose();
        }

        private static List<string> FindBatches(string folder, string prefix) =>
            !folder.IsEmpty() && Directory.Exists(folder)
                ? Directory.GetFiles(folder, prefix + "*.bat").OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToList()
                : new List<string>();

        /// <summary>
        /// Runs the batches one after the other with the environment of the start and waits for
        /// each; a failing batch is logged and the others still run.
        /// </summary>
        private void RunBatches(string projectFolder, string applicationFolder, bool searchMode, string prefix)
        {
            SearchBatchesFiles(projectFolder, searchMode, prefix, applicationFolder, out var standard, out var units, out var user, out var project);
            foreach (var file in standard.Concat(units).Concat(user).Concat(project))
            {
                try
                {
                    using var batch = new System.Diagnostics.Process();
                    batch.StartInfo.FileName = "cmd.exe";
                    batch.StartInfo.Arguments = $"/c \"{file}\"";
                    batch.StartInfo.UseShellExecute = false;
                    batch.StartInfo.CreateNoWindow = true;
                    batch.StartInfo.WorkingDirectory = Path.GetDirectoryName(file) ?? string.Empty;
                    foreach (DictionaryEntry variable in Process.StartInfo.EnvironmentVariables)
                        batch.StartInfo.EnvironmentVariables[(string)variable.Key] = (string)variable.Value;
                    batch.Start();
                    batch.WaitForExit();
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Batch {0} failed", file);
                }
            }
        }
    }
}
