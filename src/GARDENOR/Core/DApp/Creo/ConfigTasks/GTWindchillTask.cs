using System.Collections.Generic;
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;
using Shared.DApp.Generic;
using Shared.Extensions;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks
{
    /// <summary>
    /// Windchill step of a Creo start. The process task passes the project's Windchill server,
    /// URL, workspace and context to Creo as the GARDENOR_WC* variables; this task checks those
    /// settings with the rules of the Windchill settings page (GTWindchillViewModel) and writes
    /// the result to the project log. It only reports: a missing value neither stops the start
    /// nor changes the project's error state.
    /// </summary>
    internal class GTWindchillTask : GTGenericCreoTask
    {
        public override void OnValidate(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, GTCreoApp app)
        {
            var p = prj.Prj;
            var logMessages = new List<string> { new string('*', 10), "\tStart check Windchill settings" };

            // The settings page requires these values only with search mode Yes; in every other
            // mode Creo does not work against Windchill and nothing is checked.
            if (p.TbxSearchMode != GTTbxSearchMode.Yes)
            {
                logMessages.Add("\tWindchill search mode is " + p.TbxSearchMode + ", nothing to check");
            }
            else
            {
                logMessages.Add("\tServer name: " + p.ElrotraWcSrvName);
                logMessages.Add("\tServer URL: " + p.ElrotraWcSrvUrl);
                logMessages.Add("\tWorkspace: " + p.ElrotraWcWs);
                logMessages.Add("\tContext: " + p.ElrotraWcContext + " (" + p.ElrotraWcContextType + ")");

                if (p.ElrotraWcSrvName.IsEmpty())
                    Warn(logMessages, "\tWindchill server name is not set");
                if (!p.ElrotraWcSrvUrl.IsValidHttpUrl(true))
                    Warn(logMessages, "\tWindchill server URL is not a valid http URL: " + p.ElrotraWcSrvUrl);
                if (p.ElrotraWcWs.IsEmpty())
                    Warn(logMessages, "\tWindchill workspace is not set");
                if (!p.PtcWfRoot.IsEmpty() && !p.PtcWfRoot.IsValidPath())
                    Warn(logMessages, "\tPTC_WF_ROOT is not a valid path: " + p.PtcWfRoot);
                if (!p.PtcWfCache.IsEmpty() && !p.PtcWfCache.IsValidPath())
                    Warn(logMessages, "\tPTC_WF_CACHE is not a valid path: " + p.PtcWfCache);
            }

            logMessages.Add("\tFinished check Windchill settings");
            logMessages.Add(new string('*', 10));
            JalleMexLogger.GetInstance().AddMessage(p.IntProjectId, JalleMexType.Creo, logMessages);
        }

        private static void Warn(List<string> logMessages, string message)
        {
            Logger.Warn(message.Trim());
            logMessages.Add(message);
        }
    }
}
