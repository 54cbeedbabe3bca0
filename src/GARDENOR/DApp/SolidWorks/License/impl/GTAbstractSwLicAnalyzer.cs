using GARDENOR.Shared.Lics;
using NLog;
using System;

namespace GARDENOR.DApp.SolidWorks.License.impl
{
    /// <summary>
    /// Base of the SolidWorks licence analysers: runs "lmutil lmstat -a -c &lt;server&gt;" and
    /// hands its output to ProcessResult, which fills the context. Init must be called before Do.
    /// </summary>
    public abstract class GTAbstractSwLicAnalyzer : IGTSwLicAnalyzer
    {
        private static readonly Logger AnalyzerLogger = LogManager.GetCurrentClassLogger();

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
            return GTLicToolRunner.Run(_lmUtilExe, "lmstat -a -c \"" + _server + "\"", Context?.TimeoutMs ?? 0, out success);
        }
    }
}
