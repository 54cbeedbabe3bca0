using System.Collections.Generic;
using System.Diagnostics;

namespace Shared.Util
{
    /// <summary>
    /// Compares processes by their id, so two snapshots taken with Process.GetProcessesByName can
    /// be told apart (the Process objects of two snapshots are never the same instances).
    /// </summary>
    public class GTProcessComparator : IEqualityComparer<Process>
    {
        public bool Equals(Process x, Process y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(Process obj)
        {
            return obj?.Id ?? 0;
        }
    }
}
