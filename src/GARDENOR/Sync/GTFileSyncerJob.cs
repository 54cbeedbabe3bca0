/*
 * Builds a Quartz job and trigger that run GTFileSyncer on a schedule chosen by the environment's
 * SyncCronType. The constructor announces the sync start through app status messages, then builds
 * either a repeating interval trigger or a daily cron trigger. Both go through
 * CreateTriggerAndJob, which sets the JobKey that Stop later uses.
 */
using System.Collections.Generic;
using GARDENOR.Shared.Quartz;
using Quartz;
using Shared.DB.DTO;
using Database.Model.System;
using Database.Model.Templates.System;
using System.Linq;
using Shared.Messages.Impl;
using Shared.Messages;
using Shared.Enums.ELROTRA;
using Shared.AppStatus;

namespace GARDENOR.Sync
{
    public class GTFileSyncerJob
    {
        public IJobDetail Job { get; private set; }
        private JobKey JobKey { get; set; }
        public ITrigger Trigger { get; private set; }

        /// <summary>
        /// Only the first sync server entry is used; an empty collection makes First() throw.
        /// </summary>
        public GTFileSyncerJob(IReadOnlyCollection<GTSyncServerDto> syncServer, IGTStandardSystemEnvs env)
        {
            GTMessenger.Send<GTStartMessengerMsg>();
            // Until the first sync has run, the server's update is still to come.
            GTMessenger.Send(new GTAddAppStatus(GTAppStates.InitSync));
            GTMessenger.Send(new GTAddAppStatus(GTAppStates.SyncAlertServerUpdate));
            int interval;
            // Fixed daily time: the Daily case runs at 01:59.
            int hour = 1;
            int minute = 59;
            switch (env.SyncCronType)
            {
                case GTSyncCronType.Interval:
                    // Interval in minutes; a null SyncInterval falls back to 60, meaning one run
                    // per hour.
                    interval = env.SyncInterval != null ? (int)env.SyncInterval : 60;
                    CreateInterval(syncServer.First().TxtPath, env.SyncDestination.ResolveSetting(), syncServer.First().SyncType, interval);
                    break;
                case GTSyncCronType.Daily:
                    CreateDailyHourAndMinute(syncServer.First().TxtPath, env.SyncDestination.ResolveSetting(), syncServer.First().SyncType, hour, minute);
                    break;
                default:
                    // by default use interval 
                    interval = env.SyncInterval != null ? (int)env.SyncInterval : 60;
                    CreateInterval(syncServer.First().TxtPath, env.SyncDestination.ResolveSetting(), syncServer.First().SyncType, interval);
                    break;
            }
        }

        public void Stop()
        {
            GTQuartzScheduler.GetInstance().StopJob(JobKey); // stop trigger
        }

        private void CreateDailyHourAndMinute(string source, string destination, GTSyncType type, int hour, int minute)
        {
            // Cron schedule with one firing per day at hour:minute; StartNow only sets the
            // trigger's start time.
            Trigger = CreateTriggerAndJob(source, destination, type).StartNow()
                .WithSchedule(CronScheduleBuilder.DailyAtHourAndMinute(hour, minute))
                .Build();
        }

        private void CreateInterval(string source, string destination, GTSyncType type, int interval)
        {
            Trigger = CreateTriggerAndJob(source, destination, type).WithSimpleSchedule(s =>
            {
                // Repeats every interval minutes with no end; for example, 60 gives one run per
                // hour.
                s.WithIntervalInMinutes(interval).RepeatForever();
            }).Build();

        }

        private TriggerBuilder CreateTriggerAndJob(string source, string destination, GTSyncType type)
        {
            // The job and the trigger share the name from GetFileSyncerJobName(source,
            // destination), in the group FileSyncer.
            JobKey = new JobKey(GTJobNameGenerator.GetFileSyncerJobName(source, destination), "FileSyncer");
            // Only destination and type reach the job through its data map; source is used just
            // for naming.
            var dataMap = new JobDataMap
            {
                {"destination", destination},
                {"type", type}
            };
            Job = JobBuilder
                .Create<GTFileSyncer>()
                .SetJobData(dataMap)
                .WithIdentity(JobKey)
                .Build();

            return TriggerBuilder.Create()
                .WithIdentity(new TriggerKey(GTJobNameGenerator.GetFileSyncerJobName(source, destination), "FileSyncer"));
        }
    }
}
