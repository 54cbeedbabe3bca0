/*
 * Init configures an analyzer with lmUtilExe, a server, a context and an Action<bool> callback,
 * and Do runs it. The factory takes the same four arguments.
 */
using System;
using GARDENOR.DApp.SolidWorks.License.impl;

namespace GARDENOR.DApp.SolidWorks.License
{
    public interface  IGTSwLicAnalyzer
    {
        void  Do();

        void  Init(string lmUtilExe, string server, GTSolidWorksLicContext context, Action<bool> callback);
    }

    public interface IGTSwLicAnalyzerFactory
    {
        IGTSwLicAnalyzer CreateNewAnalyzer(string lmUtilExe, string server, GTSolidWorksLicContext context, Action<bool> callback);
    }
}
