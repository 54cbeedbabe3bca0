/*
 * Builds a logger.cfg.debug file for Creo debug runs and does nothing unless the app status
 * contains CreoDebug. The base appender receives the two name filters below. OnBeforeDo runs its
 * exclude search. OnDo then deletes any earlier target, collects matching files from the project's
 * parametric folder, writes them into the target and appends a log directory entry.
 */
using System;
using System.IO;

using Database.Model.Templates.System;

using NLog;

using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    internal class GTFreeDebugMode : GARDENOR.Shared.DApp.Creo.ConfigTasks.GTAbstractConfigAppender
    {
        /// <summary>
        /// The leading newline keeps this entry on its own line, whatever the written file ends
        /// with.
        /// </summary>
        private const string Analysef = "\nlog_dir_path %HOME%\\ANALYSEWF";

        public GTFreeDebugMode()
            : base(SearchFunction, SearchTagFunction)
        {
        }

        public override void OnBeforeDo(IGTBasicProject<Shared.DB.DTO.GTCreoProjectDto, IGTCreoSystemEnvs, Shared.DApp.Creo.GTCreoLicenseContext> prj, GARDENOR.Core.DApp.Creo.GTCreoApp app)
        {
            if (!GTGlobals.AppStatus.Contains(GTAppStates.CreoDebug))
            {
                return;
            }

            SearchExcludeFiles(prj);
        }

        public override void OnDo(IGTBasicProject<Shared.DB.DTO.GTCreoProjectDto, IGTCreoSystemEnvs, Shared.DApp.Creo.GTCreoLicenseContext> prj, GARDENOR.Core.DApp.Creo.GTCreoApp app)
        {
            if (!GTGlobals.AppStatus.Contains(GTAppStates.CreoDebug))
            {
                return;
            }

            // Falls back to the user home when no temp folder is returned; the old file is deleted
            // so each debug start begins without the previous one.
            this.TargetConfigFile = app.ResolveSetting(Path.Combine(GTAppUtil.GetTempFolder() ?? GTAppUtil.GetUserHome(), "logger.cfg.debug"));

            if (File.Exists(this.TargetConfigFile))
            {
                File.Delete(this.TargetConfigFile);
            }

            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Start creating logger.cfg.debug");
            string prjDir = GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric");
            this.SearchConfigFiles((GTCreoProject)prj, prjDir);

            prj.SendProgressDetail("Creating logger.cfg.debug");
            this.WriteConfigFile(prj, app,false);
            File.AppendAllText(this.TargetConfigFile, Analysef);
            Logger.Info("Finished creating logger.cfg.debug");
            Logger.Info("");
        }

        public override void OnValidate(IGTBasicProject<Shared.DB.DTO.GTCreoProjectDto, IGTCreoSystemEnvs, Shared.DApp.Creo.GTCreoLicenseContext> prj, GARDENOR.Core.DApp.Creo.GTCreoApp app)
        {
        }

        private static bool SearchFunction(string x, CreoApp.DApp.Creo.GTTagList tagList)
        {
            // Tests the name after the last backslash. Example: Logger.cfg.prj.debug matches
            // because the prefix test ignores case, logger.cfg does not, and a name ending in
            // .DEBUG does not because this EndsWith is case-sensitive.
            return x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1).StartsWith("logger.cfg", StringComparison.OrdinalIgnoreCase) &&
                   x.EndsWith(".debug");
        }

        private static bool SearchTagFunction(string x)
        {
            // Applies the same name test as SearchFunction.
            return x.Substring(x.LastIndexOf("\\", StringComparison.Ordinal) + 1).StartsWith("logger.cfg", StringComparison.OrdinalIgnoreCase) &&
                   x.EndsWith(".debug");
        }
    }
}
