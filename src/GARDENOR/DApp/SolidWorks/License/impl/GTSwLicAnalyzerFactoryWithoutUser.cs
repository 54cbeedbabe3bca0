/*
 * Creates a GTSwLicAnalyzerWithoutUser and initialises it with the executable, server, shared
 * context and optional callback, so the caller receives a ready analyzer.
 */
using GARDENOR.DApp.SolidWorks.License.Data;

namespace GARDENOR.DApp.SolidWorks.License.impl
{
    public class GTSwLicAnalyzerFactoryWithoutUser : IGTSwLicAnalyzerFactory
    {
        public IGTSwLicAnalyzer CreateNewAnalyzer(string lmUtilExe, string server, GTSolidWorksLicContext context, System.Action<bool> callback = null)
        {
            IGTSwLicAnalyzer analyzer = new GTSwLicAnalyzerWithoutUser();
            analyzer.Init(lmUtilExe, server, context, callback);
            return analyzer;
        }
    }
}
