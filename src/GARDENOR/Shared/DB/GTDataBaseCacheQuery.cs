using Shared;
using Shared.AppStatus;

namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// Abstract data‑access layer providing cached query helpers for GTDataBase queries.
    /// It exposes a <see cref="CacheManager"/> that controls the caching behaviour
    /// for read‑only queries: tracking for admin sessions, non‑tracking otherwise.
    /// </summary>
    public abstract class GTDataBaseCacheQuery : GTAbstractDataBase
    {

        /// <summary>
        /// CacheManager is static, so each new instance replaces the manager shared by all
        /// instances, and that manager is bound to the most recently constructed instance.
        /// </summary>
        protected GTDataBaseCacheQuery() : base()
        {
            var cms = GTGlobals.AppStatus;
            var cmd = GTAbstractGlobals.CmdArgs;

            // Either the Admin app state or the presence of the "gardenor:admin" argument key
            // selects tracking. The argument's value is never read.
            if (cms.Contains(GTAppStates.Admin) || cmd.ContainsKey("gardenor:admin"))
                CacheManager = new GTCacheQueriesTracking(this);
            else
                CacheManager = new GTCacheQueriesNonTracking(this);
        }

        #region caching


        /// <summary>
        /// Gets or sets the cache manager used when executing read-only queries.
        /// </summary>
        /// <remarks>
        /// The cache manager determines whether query results are tracked
        /// or executed without tracking.
        /// </remarks>
        /// <value>
        /// An object implementing <see cref="IGTDataBaseCache"/> that controls
        /// the active caching behaviour.
        /// </value>
        protected static IGTDataBaseCache CacheManager { get; private set; }
        #endregion
    }
}
