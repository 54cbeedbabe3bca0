using System;
using System.Threading.Tasks;
using Database.Model.Templates.System;
using NLog;
using Quartz;
using Shared.AppStatus;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Sync
{
    /// <summary>
    /// The Quartz job that looks after the file sync every 30 seconds (built by
    /// GTFileSyncControllerJob). It fires the file syncer job (GTGlobals.FileSyncerJob) at once when
    /// a sync has been asked for (ManualSync or ProjectSyncerOnly is set) or, unless the sync runs
    /// daily, when no run has ended within the sync interval (job data "interval", minutes), e.g.
    /// after a missed trigger. Nothing is fired while a run is going on or the sync is paused.
    /// </summary>
    [DisallowConcurrentExecution]
    public class GTSyncController : IJob
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public async Task Execute(IJobExecutionContext context)
        {
            var job = GTGlobals.FileSyncerJob?.Job;
            if (job == null || GTFileSyncer.IsRunning || GTGlobals.AppStatus.Contains(GTAppStates.SyncPaused))
                return;

            var interval = context.MergedJobDataMap.GetInt("interval");
            var requested = GTGlobals.AppStatus.ContainsOne(GTAppStates.ManualSync, GTAppStates.ProjectSyncerOnly);
            var lastRun = GTFileSyncer.LastRun;
            var overdue = lastRun.HasValue && DateTime.Now - lastRun.Value > TimeSpan.FromMinutes(interval) &&
                          GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().SyncCronType != GTSyncCronType.Daily;
            if (!requested && !overdue)
                return;

            Logger.Info("Starting synchronization ({0})", requested ? "requested" : "interval of " + interval + " min passed");
            await context.Scheduler.TriggerJob(job.Key).ConfigureAwait(false);
        }
    }
}
