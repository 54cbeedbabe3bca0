using System.Collections.Concurrent;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp.Generic;
using Shared.Extensions;

namespace GARDENOR.Core.DApp.Creo
{
    /// <summary>
    /// Helpers shared by the Creo start tasks: the names of the customization.ui files and the
    /// folder Creo is started in.
    /// </summary>
    public static class GTCreoUtil
    {
        /// <summary>
        /// Name of the customization.ui file of a Creo software type, e.g. "parametric" gives
        /// "creo_parametric_customization.ui", or "creo_parametric_admin_customization.ui" for the
        /// administrator's file that lies in the Creo text folder.
        /// </summary>
        public static string GenerateUiFileName(string softwareType, bool admin)
        {
            return "creo_" + softwareType + (admin ? "_admin_customization.ui" : "_customization.ui");
        }

        /// <summary>
        /// The start folder of the project (PROE_USER_DIR) with its variables resolved. Without
        /// one, Creo starts in the execution folder of the application, as the other CAD starts
        /// do without a startup folder.
        /// </summary>
        public static string GetWorkingDirectory(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app,
            ConcurrentBag<string> logMessages)
        {
            if (!prj.Prj.TxtProeUserDir.IsEmpty())
                return app.ResolveSetting(prj.Prj.TxtProeUserDir);

            logMessages?.Add("\tNo start folder set, using the execution folder");
            return app.GetExecutionDir();
        }
    }
}
