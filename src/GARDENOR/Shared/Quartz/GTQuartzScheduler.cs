using System.Threading.Tasks;
using Quartz;
using Quartz.Impl;

namespace GARDENOR.Shared.Quartz
{
    /// <summary>
    /// The one scheduler of the program, started on first use; it runs the sync jobs.
    /// </summary>
    public sealed class GTQuartzScheduler
    {
        private static readonly object Lock = new object();
        private static GTQuartzScheduler _instance;

        private readonly IScheduler _scheduler;

        private GTQuartzScheduler()
        {
            _scheduler = new StdSchedulerFactory().GetScheduler().ConfigureAwait(false).GetAwaiter().GetResult();
            _scheduler.Start().ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public static GTQuartzScheduler GetInstance()
        {
            lock (Lock)
            {
                return _instance ??= new GTQuartzScheduler();
            }
        }

        /// <summary>
        /// Schedules the job with its trigger; replace drops a job of the same key first.
        /// </summary>
        public async Task StartJobAsync(IJobDetail job, ITrigger trigger, bool replace)
        {
            await _scheduler.ScheduleJob(job, new[] { trigger }, replace).ConfigureAwait(false);
        }

        public void StopJob(JobKey key)
        {
            if (key == null) return;
            _scheduler.DeleteJob(key).ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }
}
