using System;
using System.Collections.Concurrent;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.SolidWorks;
using GARDENOR.Shared.Logging;
using NLog;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Util;

namespace App_SolidWorks.DApp.SolidWorks.ConfigTasks.impl
{
    /// <summary>
    /// Clears the current user's SolidWorks settings of the started release before the start, when
    /// the system environment asks for it (DelConfigCurrentUser). The settings are then rebuilt by
    /// the default config and the config.sldreg import that follow. OnValidate must run first: it
    /// computes the registry key that OnBeforeDo deletes.
    /// </summary>
    public class GTSolidWorksCleanUpTask : GTGenericSolidWorksTask
    {
        private static new readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private string _userConfigKey;

        /// <summary>
        /// Deletes HKEY_CURRENT_USER\SOFTWARE\SolidWorks\SOLIDWORKS release. A failure is only
        /// logged and does not stop the start.
        /// </summary>
        public override void OnBeforeDo(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            Logger.Info("{0}", new string('-', 68));
            Logger.Info("Start clean up");
            try
            {
                if (prj.SysEnv.DelConfigCurrentUser != GTYesNo.Yes)
                {
                    Logger.Info("Skip deleting the SolidWorks user settings");
                    return;
                }

                if (GTRegistryReaderUtil.ReadCurrentUser(SolidWorksUserRegKey + @"\" + _userConfigKey) == null)
                {
                    Logger.Info("No SolidWorks user settings {0} found", _userConfigKey);
                    return;
                }

                Logger.Info("Deleting SolidWorks user settings {0}", _userConfigKey);
                GTRegistryReaderUtil.DeleteUserKey(SolidWorksUserRegKey, _userConfigKey);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                Logger.Info("Finished clean up");
                Logger.Info("");
            }
        }

        public override void OnValidate(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            var collector = new ConcurrentBag<string> { "**********", "\tStart calculate SolidWorks user settings" };
            try
            {
                _userConfigKey = GetUserConfigKey(app);
                collector.Add("\tUser settings: HKEY_CURRENT_USER\\" + SolidWorksUserRegKey + "\\" + _userConfigKey);
                collector.Add(prj.SysEnv.DelConfigCurrentUser == GTYesNo.Yes
                    ? "\t\tdeleted before start"
                    : "\t\tkept");
            }
            finally
            {
                collector.Add("\tFinished calculate SolidWorks user settings");
                collector.Add("**********");
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.SolidWorks, collector);
            }
        }
    }
}
