/*
 * Parses license status text that includes per-user details into the base class's Context, on the
 * UI thread. Besides the count lines, a line starting with a quote sets the current license name
 * and its version, and vendor_string lines add two vendor values to that license. The final line
 * is read as a user entry. The current name carries from line to line, so each detail attaches to
 * the last quoted header seen, and details for a license without a count entry are ignored.
 */
using GARDENOR.DApp.SolidWorks.License.Data;
using GARDENOR.Shared.DApp.Creo.License;
using Shared.Extensions;
using JetBrains.Annotations;
using NLog;
using Shared.Threading;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace GARDENOR.DApp.SolidWorks.License.impl
{
    public class GTSwLicUserAnalyzer : GTAbstractSwLicAnalyzer
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Regex _numberRegex = new Regex("[0-9]+");

        protected override void ProcessResult([CanBeNull] string output)
        {
            //notice that this is async
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => DoWork(output));
        }

        private void DoWork(string output)
        {
            var lines = output.Split(new[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();

            var outputStringsWithoutWhiteSpaceInBeginningAndEnd = lines.Select(line => line.Trim());

            var counter = 0;
            var currentLicName = "";

            foreach (var line in outputStringsWithoutWhiteSpaceInBeginningAndEnd)
            {
                // counter is compared with lines.Count, which counts the same non-empty lines, so
                // only the very last line reaches the user branch.
                counter++;
                try
                {
                    if (line.Contains("Error getting status"))
                        return;
                    if (line.StartsWith("Users of"))
                    {
                        ParseGeneralLicLine(line);
                    }
                    else if (line.StartsWith("\""))
                    {
                        // E.g. '"feat" v31.0, vendor: ...' is cut at the first comma and split on
                        // spaces, giving the name feat and, after the leading character is
                        // dropped, the version "31.0"; a line without a comma throws and is
                        // skipped.
                        var split = line.Substring(0, line.IndexOf(',')).Split(' ');
                        currentLicName = split[0].Replace("\"", "");
                        if (Context.ContainsKey(currentLicName))
                            Context[currentLicName].Version = split[1].Substring(1);
                    }
                    else if (line.StartsWith("vendor_string"))
                    {
                        if (!Context.ContainsKey(currentLicName)) continue;
                        var split = line.Split(' ');
                        if (split.Length < 3) continue;
                        // Drops the first three characters of the second and third space-separated
                        // tokens; lines with fewer than three tokens are skipped.
                        Context[currentLicName].VendorStringSd = split[1].Substring(3);
                        Context[currentLicName].VendorStringSn = split[2].Substring(3);
                    }
                    else if (!line.StartsWith("Users of") && counter == lines.Count)
                        ParseUserLine(currentLicName, line);
                }
                catch (Exception ex)
                {
                    Logger.Debug(ex);
                }
            }
        }

        private void ParseGeneralLicLine(string l)
        {
            var lineSplit = l.Split(':');
            var licenseName = lineSplit[0].Replace("Users of ", "");

            // Reuses the cached regex; as in the user-less analyzer, the first number goes to
            // AddFree and the second to AddUsed.
            var matches = _numberRegex.Matches(lineSplit[1]);
            if (Context.ContainsKey(licenseName))
            {
                var response = Context[licenseName];
                response.AddFree(matches[0].Value);
                response.AddUsed(matches[1].Value);
            }
            else
            {
                Context[licenseName] = new GTSwLicServerResponse(licenseName, matches[1].Value, matches[0].Value);
            }
        }

        private void ParseUserLine(string currentLicName, string l)
        {
            if (!Context.ContainsKey(currentLicName)) return;
            var users = l.Split(',');
            var userDetails = users[0].Split(' ');

            // The first two space-separated words before the first comma become the user's two
            // fields.
            Context[currentLicName].User.Add(new GTPtcLicUser(userDetails[0], userDetails[1]));

            var startDate = users[1].Split('(');
            // The text before any '(', with "start" removed, is parsed exactly, e.g. "Mon 3/4
            // 9:05"; if parsing fails, StartDate keeps its earlier value.
            var toParse = startDate[0].Replace("start", "").Trim();
            var dateSuccess =
                DateTime.TryParseExact(toParse, "ddd M/d H:mm", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out var d);
            if (dateSuccess)
                Context[currentLicName].StartDate = d;

            if (startDate.Length <= 1) return;

            // A parenthesised part marks the license as borrowed; its first number is the time
            // left and its second the total.
            var startDateMatches = _numberRegex.Matches(startDate[1]);
            Context[currentLicName].IsBorrowed = true;
            Context[currentLicName].SetBorrowedTimeLeft((startDateMatches[0].Value));
            Context[currentLicName].SetBorrowedTimeTotal((startDateMatches[1].Value));
        }
    }
}
