using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARDENOR.Shared.Sync;
using NLog;
using Quartz;
using Shared;
using Shared.AppStatus;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Sync
{
    /// <summary>
    /// The Quartz job of the file sync (built by GTFileSyncerJob): brings the client's copy of the
    /// environment (job data "destination") up to date with the environment folder on the first
    /// sync server (its TxtPath plus the app system). It finds every syncher (GTAbstractFileSyncer;
    /// the generic ones are closed with the file system handlers GTSyncFileReadHandler and
    /// GTSyncFileWriteHandler) and drives them through DoCheckRequirements, DoPrepareWork and
    /// DoWork; each stage of each syncher runs on its own thread with its own CountdownEvent, and a
    /// stage ends when all have signalled. A syncher that throws out of a stage takes no part in
    /// the later ones. While ProjectSyncerOnly is set only the project synchers (IJalleMexSyncher)
    /// run. Around a run SyncRunning is set, SyncServerNotReachable tells whether the server folder
    /// was found (if not, Syncalert and SyncAlertServerUpdate are set), and ManualSync,
    /// ProjectSyncerOnly and (after a run) InitSync, Syncalert and SyncAlertServerUpdate are
    /// cleared, which enables the sync. A finished run is told with GTSuccessSyncMessage. Nothing
    /// runs while the sync is paused or disabled.
    /// </summary>
    [DisallowConcurrentExecution]
    public class GTFileSyncer : IJob
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static volatile bool _isRunning;

        /// <summary>
        /// When the last run ended (skipped runs included); null before the first.
        /// </summary>
        internal static DateTime? LastRun { get; private set; }

        internal static bool IsRunning => _isRunning;

        /// <summary>
        /// Files equal by size and time are also compared by checksum: set by the server's
        /// CheckSumValidate, off with -gardenor:noChecksum.
        /// </summary>
        internal bool UseCheckSum { get; private set; }

        public Task Execute(IJobExecutionContext context)
        {
            var data = context.MergedJobDataMap;
            var destination = data.GetString(GTSyncConsts.Destination);
            var type = data.ContainsKey(GTSyncConsts.Type) ? (GTSyncType)data[GTSyncConsts.Type] : GTSyncType.FileSystem;
            try
            {
                Synchronize(destination, type);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                LastRun = DateTime.Now;
            }

            return Task.CompletedTask;
        }

        private void Synchronize(string destination, GTSyncType type)
        {
            try
            {
                if (GTGlobals.AppStatus.ContainsOne(GTAppStates.SyncPaused, GTAppStates.SyncDisabled))
                {
                    Logger.Info("Synchronization is paused or disabled");
                    return;
                }

                var server = GTGlobals.GetSyncServer.FirstOrDefault();
                if (server?.TxtPath == null || string.IsNullOrEmpty(destination))
                {
                    Logger.Warn("No sync server path or no destination, no synchronization");
                    return;
                }

                // The server holds the environments side by side, as the remote database folder does.
                var source = Path.Combine(server.TxtPath, GTAppUtil.GetAppSystem());
                if (!GTFileUtil.NetworkDirectoryExists(source))
                {
                    Logger.Warn("Sync server folder {0} is not reachable", source);
                    GTMessenger.Send(new GTAddAppStatus(GTAppStates.SyncServerNotReachable));
                    // An alert, and the server's update is still to come.
                    GTMessenger.Send(new GTAddAppStatus(GTAppStates.Syncalert));
                    GTMessenger.Send(new GTAddAppStatus(GTAppStates.SyncAlertServerUpdate));
                    return;
                }

                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.SyncServerNotReachable));
                UseCheckSum = server.CheckSumValidate == GTYesNo.Yes &&
                              !GTAbstractGlobals.CmdArgs.ContainsKey(GTCommandArgs.NoChecksumCheck);
                var projectOnly = GTGlobals.AppStatus.Contains(GTAppStates.ProjectSyncerOnly);

                _isRunning = true;
                GTMessenger.Send(new GTAddAppStatus(GTAppStates.SyncRunning));
                Logger.Info("Synchronization {0} -> {1} started (type {2}{3}, checksum {4})", source, destination, type,
                    projectOnly ? ", project synchers only" : string.Empty, UseCheckSum);

                var synchers = CreateSynchers(projectOnly);
                synchers = RunStage(synchers, "requirements", (s, done) => s.DoCheckRequirements(source, destination, this, done));
                synchers = RunStage(synchers, "compare", (s, done) => s.DoPrepareWork(done));
                RunStage(synchers, "sync", (s, done) => s.DoWork(done));

                var time = DateTime.Now.ToString(CultureInfo.CurrentCulture);
                Logger.Info("Synchronization finished at {0}", time);
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.InitSync));
                // The alert ends; with the server's update done the sync is enabled (GTSyncVoter).
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.Syncalert));
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.SyncAlertServerUpdate));
                GTMessenger.Send(new GTSuccessSyncMessage(time));
            }
            finally
            {
                if (_isRunning)
                    GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.SyncRunning));
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.ManualSync));
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.ProjectSyncerOnly));
                _isRunning = false;
            }
        }

        /// <summary>
        /// A new instance of every syncher; the generic ones closed with the file system handlers.
        /// </summary>
        private static List<GTAbstractFileSyncer> CreateSynchers(bool projectOnly)
        {
            var synchers = GTClassUtil.GetInstancesForType<GTAbstractFileSyncer>(typeof(GTAbstractFileSyncer));
            var genericTypes = GTClassUtil.LoadableTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.IsGenericTypeDefinition && t.GetGenericArguments().Length == 2 &&
                            t.IsSubclassOf(typeof(GTAbstractFileSyncer)))
                .OrderBy(t => t.FullName, StringComparer.Ordinal);
            foreach (var type in genericTypes)
            {
                try
                {
                    synchers.Add((GTAbstractFileSyncer)Activator.CreateInstance(
                        type.MakeGenericType(typeof(GTSyncFileReadHandler), typeof(GTSyncFileWriteHandler)), true));
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Can not create syncher {0}", type.FullName);
                }
            }

            return projectOnly ? synchers.Where(s => s is IJalleMexSyncher).ToList() : synchers;
        }

        /// <summary>
        /// Runs one stage of every syncher on its own thread and waits until each has signalled
        /// and its thread has ended. Returns the synchers that did not throw.
        /// </summary>
        private static List<GTAbstractFileSyncer> RunStage(List<GTAbstractFileSyncer> synchers, string stage,
            Action<GTAbstractFileSyncer, CountdownEvent> run)
        {
            var failed = new ConcurrentBag<GTAbstractFileSyncer>();
            var events = new List<CountdownEvent>();
            var threads = new List<Thread>();
            foreach (var syncher in synchers)
            {
                var done = new CountdownEvent(1);
                events.Add(done);
                var thread = new Thread(() =>
                {
                    try
                    {
                        run(syncher, done);
                    }
                    catch (ThreadAbortException)
                    {
                        failed.Add(syncher);
                        Logger.Info("Syncher {0} stopped in stage {1}", syncher.Name, stage);
                    }
                    catch (Exception e)
                    {
                        failed.Add(syncher);
                        Logger.Error(e, "Syncher {0} failed in stage {1}", syncher.Name, stage);
                    }
                    finally
                    {
                        if (!done.IsSet)
                            done.Signal();
                    }
                }) { Name = syncher.Name + " " + stage, IsBackground = true };
                threads.Add(thread);
                thread.Start();
            }

            foreach (var done in events)
                done.Wait();
            // A syncher that stops itself signals before its thread ends.
            foreach (var thread in threads)
                thread.Join();

            return synchers.Where(s => !failed.Contains(s)).ToList();
        }
    }
}
