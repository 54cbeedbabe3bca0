/*
 * Builds the Quartz job and trigger that run GTSyncController under the fixed key SyncController,
 * leaving them for a caller to schedule. Stop later removes the job by that key.
 */
using GARDENOR.Shared;
using GARDENOR.Shared.Quartz;
using GARDENOR.Shared.Sync;
using Quartz;
using Shared.Messages;
using Shared.Messages.Impl;
using Database.Model.Templates.System;

namespace GARDENOR.Sync
{
    public class GTFileSyncControllerJob
    {
        public IJobDetail Job { get; private set; }
        private JobKey JobKey { get; set; }
        public ITrigger Trigger { get; private set; }

        public GTFileSyncControllerJob()
        {
            GTMessenger.Send<GTStartMessengerMsg>();
            // SyncInterval defaults to 60 when unset, and it reaches the job only as the interval
            // entry in its data map.
            CreateInterval(GTGlobals.SystemEnvHandler.GetSysEnv<IGTStandardSystemEnvs>().SyncInterval ?? 60);
        }

        public void Stop()
        {
            GTQuartzScheduler.GetInstance().StopJob(JobKey);
        }

        private void CreateInterval(int interval)
        {
            // The trigger itself fires every 30 seconds, forever, whatever the interval value is.
            Trigger = CreateTriggerAndJob(interval).WithSimpleSchedule(s => s.WithIntervalInSeconds(30).RepeatForever()).Build();
        }

        private TriggerBuilder CreateTriggerAndJob(int interval)
        {
            var jobData = new JobDataMap { { "interval", interval } };
            JobKey = new JobKey("SyncController", "SyncController");
            Job = JobBuilder.Create<GTSyncController>().SetJobData(jobData).WithIdentity(JobKey).Build();
            return TriggerBuilder.Create().WithIdentity(new TriggerKey("SyncController", "SyncController"));
        }
    }
}
