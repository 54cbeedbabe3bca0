using System;
using System.Collections.Generic;

namespace GARDENOR.Shared.DApp.Creo.License
{
    public class GTPtcLicAnalyzerFactory : IGTLicAnalyzerFactory
    {
        /// <summary>
        /// Builds an analyser that reads counts, users and the triad of one server, and
        /// initialises it before returning it.
        /// </summary>
        public IGTLicAnalyzer CreateNewAnalyzer(List<string> baseLic, List<string> features, string pfPlStatusExe, Dictionary<string, string> licTranslate, string server, GTAbstractPtcLicenseContext context, Action<bool> callback)
        {
            IGTLicAnalyzer analyzer = new GTPtcLicAnalyzer();
            analyzer.Init(baseLic, features, pfPlStatusExe, licTranslate, server, context, callback);
            return analyzer;
        }
    }
}
