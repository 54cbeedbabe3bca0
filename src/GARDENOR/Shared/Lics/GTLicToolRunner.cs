using NLog;
using Shared.Extensions;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace GARDENOR.Shared.Lics
{
    /// <summary>
    /// Runs a FlexNet licence tool (lmutil, plpf_status) with the given arguments and gives its
    /// output; the licence analysers and the borrowed licences read what it prints.
    /// </summary>
    public static class GTLicToolRunner
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>The timeout used when none is set, as AsMilliseconds gives for an unset one.</summary>
        private const int DefaultTimeoutMs = 60000;

        /// <summary>
        /// Runs the tool and waits for it, at most timeoutMs (0 or less: one minute). A tool that
        /// is missing, does not start or runs too long gives null. success tells whether it ended
        /// with exit code 0.
        /// </summary>
        public static string Run(string exe, string arguments, int timeoutMs, out bool success)
        {
            success = false;
            if (exe.IsEmpty() || !File.Exists(exe))
            {
                Logger.Warn("Licence tool not found: {0}", exe);
                return null;
            }

            var timeout = timeoutMs > 0 ? timeoutMs : DefaultTimeoutMs;
            var output = new StringBuilder();
            using (var process = new Process
                   {
                       StartInfo =
                       {
                           FileName = exe,
                           Arguments = arguments,
                           UseShellExecute = false,
                           RedirectStandardOutput = true,
                           RedirectStandardError = true,
                           CreateNoWindow = true,
                           WindowStyle = ProcessWindowStyle.Hidden
                       }
                   })
            {
                process.OutputDataReceived += (s, e) =>
                {
                    if (e.Data == null) return;
                    lock (output) output.AppendLine(e.Data);
                };
                // Standard error is read only so that a full pipe cannot block the tool.
                process.ErrorDataReceived += (s, e) => { };

                try
                {
                    process.Start();
                }
                catch (Exception e)
                {
                    Logger.Warn("{0} does not start: {1}", exe, e.Message);
                    return null;
                }

                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                if (!process.WaitForExit(timeout))
                {
                    Logger.Warn("{0} {1} took longer than {2} ms", exe, arguments, timeout);
                    try { process.Kill(); }
                    catch { }
                    return null;
                }

                // Waits until the redirected output has been read to the end.
                process.WaitForExit();
                success = process.ExitCode == 0;
            }

            lock (output) return output.ToString();
        }
    }
}
