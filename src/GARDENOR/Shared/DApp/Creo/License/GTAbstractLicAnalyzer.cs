using GARDENOR.Shared.Lics;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GARDENOR.Shared.DApp.Creo.License
{
    /// <summary>
    /// Base of the Creo licence analysers: runs the status tool (plpf_status.exe) against one
    /// licence server and hands its output to ProcessResult, which fills the context. Init must
    /// be called before RunLicenseCheck.
    /// </summary>
    public abstract class GTAbstractLicAnalyzer : IGTLicAnalyzer
    {
        private static readonly Logger AnalyzerLogger = LogManager.GetCurrentClassLogger();

        private static readonly ConcurrentDictionary<string, bool> Options = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Names of the option features: features a server reported without being asked for. They
        /// are listed as options even when the caller did not request them.
        /// </summary>
        public static ICollection<string> OptionsList => Options.Keys;

        protected List<string> BaseLic { get; private set; }
        protected Action<bool> Callback { get; private set; }
        protected GTAbstractPtcLicenseContext Context { get; private set; }
        protected List<string> Features { get; private set; }
        protected Dictionary<string, string> LicTranslate { get; private set; }
        protected string PfPlStatusExe { get; private set; }
        protected string Server { get; private set; }

        /// <summary>Only stores the values; callback may be null.</summary>
        public void Init(List<string> baseLic, List<string> features, string pfPlStatusExe, Dictionary<string, string> licTranslate, string server, GTAbstractPtcLicenseContext context, Action<bool> callback)
        {
            BaseLic = baseLic ?? new List<string>();
            Features = features ?? new List<string>();
            PfPlStatusExe = pfPlStatusExe;
            LicTranslate = licTranslate ?? new Dictionary<string, string>();
            Server = server;
            Context = context;
            Callback = callback;
        }

        /// <summary>
        /// Runs the status tool and waits for it, at most the context's timeout. Its output is
        /// processed before this returns; a tool that is missing, fails to start or runs too long
        /// leaves the context empty. The callback gets whether the tool ended with exit code 0.
        /// </summary>
        public void RunLicenseCheck()
        {
            var success = false;
            try
            {
                var output = RunStatusTool(out success);
                if (output != null)
                    ProcessResult(output);
            }
            catch (Exception e)
            {
                success = false;
                AnalyzerLogger.Debug(e);
            }

            Callback?.Invoke(success);
        }

        protected static void AddOption(string featureName)
        {
            Options.TryAdd(featureName, true);
        }

        /// <summary>Parses the output of the status tool into the context.</summary>
        protected abstract void ProcessResult(string output);

        private string RunStatusTool(out bool success)
        {
            return GTLicToolRunner.Run(PfPlStatusExe, "lmstat -a -c \"" + Server + "\"", Context?.TimeoutMs ?? 0, out success);
        }
    }
}
