using NLog;
using Shared.Extensions;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace GARDENOR.Shared.DApp.Creo.License
{
    /// <summary>
    /// Reads the FlexNet status report of one server (lmstat form, as the SolidWorks analysers
    /// read it): "License server status:" names the server or the triad, "Users of &lt;feature&gt;:
    /// (Total of N licenses issued; Total of M licenses in use)" gives the counts ("Uncounted"
    /// gives Free -1), a quoted line starts the details of a feature and the lines with ", start"
    /// below it are its users. Requested features the server does not report are added as not
    /// found.
    /// </summary>
    public class GTPtcLicAnalyzer : GTAbstractLicAnalyzer
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Regex _numberRegex = new Regex("[0-9]+");

        protected override void ProcessResult(string output)
        {
            var triad = string.Empty;
            var currentLicName = string.Empty;

            foreach (var line in output.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()))
            {
                try
                {
                    // The server could not be asked; nothing after it is read.
                    if (line.Contains("Error getting status"))
                        break;

                    if (line.StartsWith("License server status:"))
                    {
                        // A triad lists its three servers separated by commas.
                        var servers = line.Substring("License server status:".Length).Trim();
                        triad = servers.Contains(",") ? servers : string.Empty;
                    }
                    else if (line.StartsWith("Users of "))
                    {
                        ParseGeneralLicLine(line);
                    }
                    else if (line.StartsWith("\""))
                    {
                        currentLicName = line.Substring(1, line.IndexOf('"', 1) - 1);
                    }
                    else if (line.Contains(", start") && Context.ContainsKey(currentLicName))
                    {
                        // "<user> <computer> <display> (v..) (server/port handle), start <time>"
                        var userDetails = line.Substring(0, line.IndexOf(',')).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (userDetails.Length >= 2)
                            Context[currentLicName].User.Add(new GTPtcLicUser(userDetails[0], userDetails[1]));
                    }
                }
                catch (Exception ex)
                {
                    // One malformed line is logged and skipped.
                    Logger.Debug(ex);
                }
            }

            foreach (var name in BaseLic.Concat(Features).Where(x => !x.IsEmpty()).Distinct())
            {
                if (!Context.ContainsKey(name))
                    Context[name] = new GTLicServerResponse(name) { NotFound = true };
            }

            foreach (var response in Context.Values)
            {
                response.IsBase = BaseLic.Contains(response.FeatureName);
                response.IsExtension = !response.IsBase && Features.Contains(response.FeatureName);
                response.IsOption = !response.IsBase && !response.IsExtension;
                response.TriadServers = triad;
                response.TranslatedFeatureName = LicTranslate.TryGetValue(response.FeatureName, out var translated) && !translated.IsEmpty()
                    ? translated
                    : response.FeatureName;
                if (response.IsOption)
                    AddOption(response.FeatureName);
            }
        }

        private void ParseGeneralLicLine(string line)
        {
            var split = line.IndexOf(':');
            var licenseName = line.Substring(0, split).Replace("Users of ", "").Trim();
            var counts = line.Substring(split + 1);

            int free;
            int used;
            if (counts.Contains("Uncounted"))
            {
                free = -1;
                used = 0;
            }
            else
            {
                // The first number is the count issued, the second the count in use. A line with
                // fewer numbers (an error text) adds no entry.
                var matches = _numberRegex.Matches(counts);
                if (matches.Count < 2) return;
                used = int.Parse(matches[1].Value);
                free = int.Parse(matches[0].Value) - used;
            }

            var response = new GTLicServerResponse(licenseName) { Free = free, Used = used };
            if (Context.TryGetValue(licenseName, out var existing))
                existing.AddToCount(response);
            else
                Context[licenseName] = response;
        }
    }
}
