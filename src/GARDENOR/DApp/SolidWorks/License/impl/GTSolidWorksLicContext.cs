using Database.Model.Templates.System;
using GARDENOR.DApp.SolidWorks.License.Data;
using Shared.Enums.ELROTRA;
using System.Collections.Concurrent;

namespace GARDENOR.DApp.SolidWorks.License.impl
{
    /// <summary>
    /// The answers of one SolidWorks licence server, keyed by licence (feature) name; the analysers
    /// fill it. DoRequests asks the server anew.
    /// </summary>
    public class GTSolidWorksLicContext : ConcurrentDictionary<string, GTSwLicServerResponse>
    {
        /// <summary>How long lmutil may run for one request, in milliseconds.</summary>
        public int TimeoutMs { get; set; }

        /// <summary>
        /// Drops the previous answers and runs lmutil for the server. User lines are read only
        /// when the SolidWorks environment shows who uses a licence (GetUsedBy). The analysers
        /// parse on the UI thread, so the answers are there once the UI has run the work queued
        /// before this returns. The server counts as offline when lmutil could not answer.
        /// </summary>
        public void DoRequests(string lmUtilExe, GTSolidWorksLicServer server, int timeoutMs)
        {
            Clear();
            TimeoutMs = timeoutMs;

            IGTSwLicAnalyzerFactory factory = GTGlobals.SystemEnvHandler.GetSysEnv<IGTSwxSystemEnvs>()?.GetUsedBy == GTYesNo.Yes
                ? new GTSwLicUserAnalyzerFactory()
                : new GTSwLicAnalyzerFactoryWithoutUser();
            factory.CreateNewAnalyzer(lmUtilExe, server.Name, this, success => server.Offline = !success).Do();
        }
    }
}
