using System.Threading;

namespace GARDENOR.Shared.DApp.Generic
{
    /// <summary>
    /// Ids for the projects that have no row in the database (the auto projects of the installed
    /// programs): -1, -2, ... within one build of the projects, so that each has its own key.
    /// </summary>
    public sealed class GTAutoProjectIds
    {
        private static readonly GTAutoProjectIds Instance = new GTAutoProjectIds();

        private long _last;

        public static GTAutoProjectIds GetInstance() => Instance;

        public long Next() => Interlocked.Decrement(ref _last);

        public void Reset() => Interlocked.Exchange(ref _last, 0);
    }
}
