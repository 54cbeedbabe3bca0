/*
 * Init configures an analyzer with base licenses, features, pfPlStatusExe, a translation map, a
 * server, a context and an Action<bool> callback, and RunLicenseCheck runs it. The factory takes
 * the same seven arguments.
 */
using System;
using System.Collections.Generic;

namespace GARDENOR.Shared.DApp.Creo.License
{
    public interface IGTLicAnalyzer
    {
        void RunLicenseCheck();

        void Init(List<string> baseLic, List<string> features, string pfPlStatusExe, Dictionary<string, string> licTranslate, string server, GTAbstractPtcLicenseContext context, Action<bool> callback);
    }

    public interface IGTLicAnalyzerFactory
    {
        IGTLicAnalyzer CreateNewAnalyzer(List<string> baseLic, List<string> features, string pfPlStatusExe, Dictionary<string, string> licTranslate, string server, GTAbstractPtcLicenseContext context, Action<bool> callback);
    }
}
