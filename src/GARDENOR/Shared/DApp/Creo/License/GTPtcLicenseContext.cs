using NLog;
using Shared.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GARDENOR.Shared.DApp.Creo.License
{
    /// <summary>
    /// The licence state of one Creo licence server (the Requester of a GTPtcLicServer). DoRequests
    /// asks the server anew and blocks until the answer has been read.
    /// </summary>
    public class GTPtcLicenseContext : GTAbstractPtcLicenseContext
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Drops the previous answers and runs the status tool for the server. The display names
        /// of the features come from the licence resource file (licRes). The server counts as
        /// offline when the tool could not answer.
        /// </summary>
        public void DoRequests(IEnumerable<string> baseLics, IEnumerable<string> features, string pfPlStatusExe, GTPtcLicServer server, string licRes, int timeoutMs)
        {
            Clear();
            TimeoutMs = timeoutMs;

            var analyzer = new GTPtcLicAnalyzerFactory().CreateNewAnalyzer(
                baseLics?.ToList() ?? new List<string>(),
                features?.ToList() ?? new List<string>(),
                pfPlStatusExe,
                ReadLicTranslate(licRes),
                server.Name,
                this,
                success => server.Offline = !success);
            analyzer.RunLicenseCheck();
        }

        /// <summary>
        /// Reads "feature name" pairs, one a line (separated by blanks or '='; quotes are removed;
        /// lines starting with '#' or '!' are comments). A missing or unreadable file gives no
        /// names, and the feature names are shown as they are.
        /// </summary>
        private static Dictionary<string, string> ReadLicTranslate(string licRes)
        {
            var translate = new Dictionary<string, string>();
            if (licRes.IsEmpty() || !File.Exists(licRes))
                return translate;

            try
            {
                foreach (var line in File.ReadAllLines(licRes).Select(l => l.Trim()))
                {
                    if (line.IsEmpty() || line.StartsWith("#") || line.StartsWith("!"))
                        continue;

                    var split = line.IndexOfAny(new[] { ' ', '\t', '=' });
                    if (split <= 0)
                        continue;

                    var key = line.Substring(0, split).Trim('"');
                    var value = line.Substring(split + 1).Trim().TrimStart('=').Trim().Trim('"');
                    if (!key.IsEmpty() && !value.IsEmpty() && !translate.ContainsKey(key))
                        translate[key] = value;
                }
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }

            return translate;
        }
    }
}
