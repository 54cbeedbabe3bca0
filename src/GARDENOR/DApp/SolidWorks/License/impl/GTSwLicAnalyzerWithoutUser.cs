/*
 * Parses license status text into per-license counts kept in the base class's Context, and does
 * the parsing on the UI thread. Only lines starting with "Users of" are read. A line containing
 * "Error getting status" stops the whole parse, and entries stored before it remain.
 */
using GARDENOR.DApp.SolidWorks.License.Data;
using JetBrains.Annotations;
using NLog;
using Shared.Threading;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace GARDENOR.DApp.SolidWorks.License.impl
{
    public class GTSwLicAnalyzerWithoutUser : GTAbstractSwLicAnalyzer
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override void ProcessResult([CanBeNull] string output)
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => DoWork(output));
        }

        private void DoWork(string output)
        {
            // Empty entries are dropped, and the later Trim removes any leftover carriage return
            // or padding.
            var outputStrings = output.Split(new[] { "\n","\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();

            var outputStringsWithoutWhiteSpaceInBeginningAndEnd = outputStrings.Select(line => line.Trim());

            foreach (var line in outputStringsWithoutWhiteSpaceInBeginningAndEnd)
            {
                try
                {
                    if (line.Contains("Error getting status"))
                        return;
                    if (line.StartsWith("Users of"))
                    {
                        // E.g. "Users of feat: (Total of 5 ...; Total of 2 ...)" gives the name
                        // "feat", matches[0] "5" passed as free and matches[1] "2" passed as used;
                        // an existing entry accumulates them rather than being replaced.
                        var lineSplit = line.Split(':');
                        var licenseName = lineSplit[0].Replace("Users of ", "");

                        var regex = new Regex("[0-9]+");
                        var matches = regex.Matches(lineSplit[1]);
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
                }
                catch (Exception ex)
                {
                    // A line with fewer than two numbers fails on the match index and is skipped
                    // after a debug log.
                    Logger.Debug(ex);
                }
            }
        }
    }
}
