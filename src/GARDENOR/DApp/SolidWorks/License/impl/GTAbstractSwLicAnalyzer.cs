using NLog;
using Shared.Extensions;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace GARDENOR.DApp.SolidWorks.License.impl
{
    /// <summary>
    /// Base of the SolidWorks licence analysers: runs "lmutil lmstat -a -c &lt;server&gt;" and
    /// hands its output to ProcessResult, which fills the context. Init must be called before Do.
    /// </summary>
    public abstract class GTAbstractSwLicAnalyzer : IGTSwLicAnalyzer
    {
        private static readonly Logger AnalyzerLogger = LogManager.GetCurrentClassLogger();

        /// <summary>The timeout used when none is set, as AsMilliseconds gives for an unset one.</summary>
        private const int DefaultTimeoutMs = 60000;

        private Action<bool> _callback;
        private string _lmUtilExe;
        private string _server;

        protected GTSolidWorksLicContext Context { get; private set; }

        /// <summary>Only stores the values; callback may be null.</summary>
        public void Init(string lmUtilExe, string server, GTSolidWorksLicContext context, Action<bool> callback)
        {
            _lmUtilExe = lmUtilExe;
            _server = server;
            Context = context;
            _callback = callback;
        }

        /// <summary>
        /// Runs lmutil and waits for it, at most the context's timeout, then hands the output to
        /// ProcessResult before returning. An lmutil that is missing, fails to start or runs too
        /// long gives no output. The callback gets whether lmutil ended with exit code 0.
        /// </summary>
        public void Do()
        {
            var success = false;
            try
            {
                var output = RunLmStat(out success);
                if (output != null)
                    ProcessResult(output);
            }
            catch (Exception e)
            {
                success = false;
                AnalyzerLogger.Debug(e);
            }

            _callback?.Invoke(success);
        }

        /// <summary>Parses the lmstat output into the context.</summary>
        protected abstract void ProcessResult(string output);

        private string RunLmStat(out bool success)
        {
            success = false;
            if (_lmUtilExe.IsEmpty() || !File.Exists(_lmUtilExe))
            {
                AnalyzerLogger.Warn("lmutil not found: {0}", _lmUtilExe);
                return null;
            }

            var timeout = Context?.TimeoutMs > 0 ? Context.TimeoutMs : DefaultTimeoutMs;
            var output = new StringBuilder();
            using (var process = new Process
                   {
                       StartInfo =
                       {
                           FileName = _lmUtilExe,
                           Arguments = "lmstat -a -c \"" + _server + "\"",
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
                // Standard error is read only so that a full pipe cannot block lmutil.
                process.ErrorDataReceived += (s, e) => { };

                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                if (!process.WaitForExit(timeout))
                {
                    AnalyzerLogger.Warn("lmstat of {0} took longer than {1} ms", _server, timeout);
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
