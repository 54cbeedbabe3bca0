/*
 * Creates a GTSwLicUserAnalyzer and initialises it with the executable, server, shared context and
 * optional callback before returning it ready for use.
 */
using GARDENOR.DApp.SolidWorks.License.Data;

namespace GARDENOR.DApp.SolidWorks.License.impl
{
    public class GTSwLicUserAnalyzerFactory : IGTSwLicAnalyzerFactory
    {
        public IGTSwLicAnalyzer CreateNewAnalyzer(string lmUtilExe, string server, GTSolidWorksLicContext context, System.Action<bool> callback = null)
        {
            IGTSwLicAnalyzer analyzer = new GTSwLicUserAnalyzer();
            analyzer.Init(lmUtilExe, server, context, callback);
            return analyzer;
        }
    }
}
