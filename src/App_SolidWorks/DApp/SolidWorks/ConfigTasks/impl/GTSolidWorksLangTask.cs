using App_SolidWorks.DApp.SolidWorks.Enums;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.SolidWorks;
using GARDENOR.Shared.Logging;
using NLog;
using Shared.DApp.Generic;

namespace App_SolidWorks.DApp.SolidWorks.ConfigTasks.impl
{
    /// <summary>
    /// The start language of SolidWorks. It runs last in the queue, after the project language has
    /// been taken over from the starter (GTSolidWorksApp.DoBeforeStart). Nothing of the start
    /// (the registry values it imports) sets SolidWorks' language, so the task only records the
    /// choice in the log.
    /// </summary>
    public class GTSolidWorksLangTask : GTGenericSolidWorksTask
    {
        private static new readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public override void OnDo(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            var lang = prj.Prj.Lang;
            if (lang == GTSolidWorksLang.None || lang == GTSolidWorksLang.System)
                Logger.Info("SolidWorks starts in the language of the system");
            else
                Logger.Info("SolidWorks language {0}", lang);
        }

        public override void OnValidate(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.SolidWorks,
                "\tSolidWorks language: " + prj.Prj.Lang);
        }
    }
}
