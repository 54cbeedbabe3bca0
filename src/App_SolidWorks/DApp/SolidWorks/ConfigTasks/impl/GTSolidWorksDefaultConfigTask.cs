using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Database.Model.Templates.System;
using GARDENOR;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.SolidWorks;
using GARDENOR.Shared.Logging;
using NLog;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.Util;

namespace App_SolidWorks.DApp.SolidWorks.ConfigTasks.impl
{
    /// <summary>
    /// The default SolidWorks settings of a project: a registry export (default.sldreg) kept in the
    /// data folders. The most specific one wins: user folder, project folder, unit folders, standard
    /// folder. Before the start it is imported when the user has no settings of the started release
    /// (first start, or the clean-up task has just deleted them), so the config.sldreg import of the
    /// process is applied on top of it. The starter's "set to default" loads it on request.
    /// </summary>
    public class GTSolidWorksDefaultConfigTask : GTGenericSolidWorksTask
    {
        /// <summary>
        /// File name of the default settings in the data folders.
        /// </summary>
        private const string DefaultConfigFile = "default.sldreg";

        private const string ApplicationFolder = "solid_works";

        private static new readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The default settings file of the project, or an empty string when there is none.
        /// </summary>
        public string GetDefaultConfig(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            try
            {
                return SearchFolders(prj).Where(dir => !dir.IsEmpty()).Select(dir => Path.Combine(dir, DefaultConfigFile))
                           .FirstOrDefault(File.Exists) ?? string.Empty;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Imports the default settings into the user's registry. False when the project has no
        /// default settings or the import fails.
        /// </summary>
        public bool LoadDefaultConfig(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            var defaultConfig = GetDefaultConfig(prj, app);
            if (defaultConfig.IsEmpty())
            {
                Logger.Info("No default SolidWorks configuration found");
                return false;
            }

            return Import(defaultConfig);
        }

        /// <summary>
        /// Loads the default settings only when the user has no settings of this release; existing
        /// settings are never overwritten here. Failures are logged and do not stop the start.
        /// </summary>
        public override void OnBeforeDo(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Start default configuration");
            try
            {
                var userConfigKey = GetUserConfigKey(app);
                if (GTRegistryReaderUtil.ReadCurrentUser(SolidWorksUserRegKey + @"\" + userConfigKey) != null)
                {
                    Logger.Info("SolidWorks user settings {0} exist, skip default configuration", userConfigKey);
                    return;
                }

                LoadDefaultConfig(prj, app);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                Logger.Info("Finished default configuration");
                Logger.Info("");
            }
        }

        public override void OnValidate(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            var defaultConfig = GetDefaultConfig(prj, app);
            var collector = new ConcurrentBag<string>
            {
                "**********",
                defaultConfig.IsEmpty() ? "\tNo default configuration " + DefaultConfigFile + " found" : "\tDefault configuration " + defaultConfig,
                "**********"
            };
            JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.SolidWorks, collector);
        }

        /// <summary>
        /// Runs "reg import" on the file and waits for it; success is exit code 0.
        /// </summary>
        private static bool Import(string file)
        {
            try
            {
                Logger.Info("Importing {0}", file);
                var startInfo = new System.Diagnostics.ProcessStartInfo("reg.exe", "import \"" + file + "\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (var process = System.Diagnostics.Process.Start(startInfo))
                {
                    if (process == null)
                        return false;
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
        }

        /// <summary>
        /// The data folders of the project, most specific first.
        /// </summary>
        private static IEnumerable<string> SearchFolders(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj)
        {
            if (GTGlobals.HasAdvExtLic)
                yield return GTAppUtil.GetCurrentUserFolder(ApplicationFolder);

            yield return GTAppUtil.GetProjectFolder(prj.Prj.ProjectDir, ApplicationFolder);

            if (GTGlobals.UseUnits())
                foreach (var unitFolder in GTAppUtil.GetCurrentUnitFolders(ApplicationFolder).Reverse())
                    yield return unitFolder;

            yield return GTAppUtil.GetStandardFolder(ApplicationFolder);
        }
    }
}
