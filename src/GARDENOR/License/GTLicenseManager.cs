using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GARDENOR.Shared.DB;
using LicenseServer;
using NLog;
using Shared;
using Shared.DApp.Generic;
using Shared.Extensions;
using Shared.License;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.License
{
    /// <summary>
    /// Checks, checks out and checks in the program's own licence features (see GTLicKeys) at the
    /// maker's licence server, and keeps which started processes hold which feature. The servers
    /// come from the current TblGARDENORLicServer row (MainServers, port@host entries separated by
    /// ';'), or from the gardenor:licServer switch. A feature counts as licensed only when the
    /// server grants it; every refusal is recorded in the context with AddFailedLicense.
    /// </summary>
    public class GTLicenseManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly object _lock = new object();
        private readonly bool _licDebug;

        /// <summary>Results of CheckLicense per feature, until ClearLicCahche.</summary>
        private readonly Dictionary<string, bool> _checkCache = new Dictionary<string, bool>();

        /// <summary>Processes registered per feature by AddProcessToLicContext.</summary>
        private readonly Dictionary<string, List<Process>> _processes = new Dictionary<string, List<Process>>();

        /// <param name="licDebug">Logs every licence request in detail (gardenor:licDebug).</param>
        public GTLicenseManager(bool licDebug)
        {
            _licDebug = licDebug;
        }

        /// <summary>The server list of the last check-out; handed back to CheckInLicense.</summary>
        public string LicServer { get; private set; }

        /// <summary>
        /// Asks the licence server whether the feature of the context can be had. A refusal is
        /// added to the context's failed licences. The check also applies in education mode: there
        /// the context's education licence must be present as well.
        /// </summary>
        /// <param name="reportError">False for background probes: a refusal is then not shown in
        /// the status bar.</param>
        public bool CheckLicense(IGTLicenseContext ctx, bool reportError = true)
        {
            if (ctx == null)
                return false;

            var feature = ctx.GetFeature();
            bool granted;
            lock (_lock)
            {
                if (!_checkCache.TryGetValue(feature, out granted))
                {
                    var answer = Request(feature, ctx.GetVersion(), false, out _);
                    granted = answer != null && answer.Granted;
                    if (!granted && reportError)
                        GTMessenger.Send(new GTFlexLicErrorMessage(answer?.Reason ?? "No licence server defined"));
                    _checkCache[feature] = granted;
                }
            }

            if (granted && !CheckEducation(ctx))
                granted = false;

            if (!granted)
                AddFailed(ctx, feature);
            return granted;
        }

        /// <summary>
        /// Checks the feature of the context out of the licence server. A refusal is added to the
        /// context's failed licences.
        /// </summary>
        public bool CheckOutLicense(IGTLicenseContext ctx)
        {
            if (ctx == null)
                return false;

            var feature = ctx.GetFeature();
            LicenseAnswer answer;
            lock (_lock)
            {
                answer = Request(feature, ctx.GetVersion(), true, out var servers);
                if (answer != null && answer.Granted)
                    LicServer = servers;
            }

            if (Granted(answer))
                return true;

            AddFailed(ctx, feature);
            return false;
        }

        /// <summary>Gives the feature of the context back to the given servers.</summary>
        public void CheckInLicense(IGTLicenseContext ctx, string server)
        {
            if (ctx == null || server.IsEmpty())
                return;

            Log("Check in {0} at {1}", ctx.GetFeature(), server);
            new LicenseServerClient(server).CheckIn(ctx.GetFeature());
        }

        /// <summary>
        /// Borrows the feature of the context from the licence server for the given days, so that
        /// it can be used away from the network. A refusal is shown in the status bar.
        /// </summary>
        public bool BorrowLicense(IGTLicenseContext ctx, double days)
        {
            var servers = ResolveServers();
            Log("Borrow {0} for {1} days at {2}", ctx.GetFeature(), days, servers);
            return Granted(servers.IsEmpty() ? null : new LicenseServerClient(servers).Borrow(ctx.GetFeature(), ctx.GetVersion(), days));
        }

        /// <summary>
        /// Gives the borrowed feature of the context back to the licence server before its end
        /// date. A refusal is shown in the status bar.
        /// </summary>
        public bool ReturnBorrowedLicense(IGTLicenseContext ctx)
        {
            var servers = ResolveServers();
            Log("Return {0} at {1}", ctx.GetFeature(), servers);
            return Granted(servers.IsEmpty() ? null : new LicenseServerClient(servers).Return(ctx.GetFeature()));
        }

        /// <summary>
        /// True while a process registered for the feature of the context is still running.
        /// </summary>
        public bool CheckProcessHoldsLicense(IGTLicenseContext ctx)
        {
            if (ctx == null)
                return false;

            lock (_lock)
            {
                return _processes.TryGetValue(ctx.GetFeature(), out var list) && list.Any(IsRunning);
            }
        }

        /// <summary>
        /// Registers a started process under the features of the licence context and of the
        /// starter context. A null process registers the contexts with no process attached.
        /// </summary>
        public void AddProcessToLicContext(GTAbstractLicenseContext licCtx, GTAbstractLicenseContext starterCtx, Process process)
        {
            lock (_lock)
            {
                foreach (var ctx in new[] { licCtx, starterCtx }.Where(x => x != null))
                {
                    if (!_processes.TryGetValue(ctx.GetFeature(), out var list))
                        _processes[ctx.GetFeature()] = list = new List<Process>();

                    // Processes that ended no longer hold a licence.
                    list.RemoveAll(x => !IsRunning(x));
                    if (process != null && !list.Contains(process))
                        list.Add(process);
                }
            }

            Log("Process {0} registered for {1}", process?.Id.ToString() ?? "-", licCtx?.GetFeature());
        }

        /// <summary>Drops the cached results of CheckLicense, so the next check asks the server again.</summary>
        public void ClearLicCahche()
        {
            lock (_lock)
            {
                _checkCache.Clear();
            }
        }

        /// <summary>Records the feature once in the context's failed licences.</summary>
        private static void AddFailed(IGTLicenseContext ctx, string feature)
        {
            if (!ctx.GetFailedLicenses().Split(new[] { ", " }, System.StringSplitOptions.None).Contains(feature))
                ctx.AddFailedLicense(feature);
        }

        /// <summary>Whether the server granted the request; a refusal is shown in the status bar.</summary>
        private static bool Granted(LicenseAnswer answer)
        {
            if (answer != null && answer.Granted)
                return true;

            GTMessenger.Send(new GTFlexLicErrorMessage(answer?.Reason ?? "No licence server defined"));
            return false;
        }

        private static bool CheckEducation(IGTLicenseContext ctx)
        {
            try
            {
                return !(ctx is GTAbstractLicenseContext abstractCtx) || abstractCtx.CheckEducationLicenseContext();
            }
            catch
            {
                // A context without an education check has no education licence.
                return false;
            }
        }

        private static bool IsRunning(Process process)
        {
            try
            {
                return !process.HasExited;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends one request to the licence server; null when no server is defined.
        /// </summary>
        private LicenseAnswer Request(string feature, string version, bool checkOut, out string servers)
        {
            servers = ResolveServers();
            if (servers.IsEmpty())
            {
                Logger.Warn("No licence server defined, {0} is not licensed", feature);
                return null;
            }

            var client = new LicenseServerClient(servers);
            var answer = checkOut ? client.CheckOut(feature, version) : client.Check(feature, version);
            Log("{0} {1} {2} at {3}: {4}", checkOut ? "Check out" : "Check", feature, version, servers,
                answer.Granted ? "granted" : answer.Reason);
            return answer;
        }

        /// <summary>The gardenor:licServer switch wins over the servers of the database.</summary>
        private static string ResolveServers()
        {
            var fromArg = GTAbstractGlobals.CmdArgs.GetCmdArg(GTCommandArgs.LicServer);
            if (!fromArg.IsEmpty() && fromArg != "true")
                return fromArg;

            try
            {
                return GTDataBase.GetInstance().GetCurrentLicServers()?.MainServers ?? string.Empty;
            }
            catch (System.Exception e)
            {
                Logger.Debug(e);
                return string.Empty;
            }
        }

        private void Log(string message, params object[] args)
        {
            if (_licDebug)
                Logger.Info(message, args);
            else
                Logger.Debug(message, args);
        }
    }
}
