using System.Data.Entity;
using System.Linq;

namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// The caches of a starter: read once, with no rows attached to the context.
    /// </summary>
    public class GTCacheQueriesNonTracking : GTCacheQueriesTracking
    {
        public GTCacheQueriesNonTracking(GTAbstractDataBase db) : base(db)
        {
        }

        protected override IQueryable<T> Query<T>(DbSet<T> set) => set.AsNoTracking();
    }
}
