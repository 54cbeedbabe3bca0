using System.Collections.Generic;
using System.Linq;

namespace Shared.AppStatus
{
    /// <summary>
    /// The states the application is in.
    /// </summary>
    public class GTAppStatus
    {
        protected readonly HashSet<GTAppStates> States = new HashSet<GTAppStates>();

        protected readonly object Sync = new object();

        public bool Contains(GTAppStates state)
        {
            lock (Sync)
            {
                return States.Contains(state);
            }
        }

        /// <summary>
        /// Whether at least one of the states is present.
        /// </summary>
        public bool ContainsOne(params GTAppStates[] states)
        {
            lock (Sync)
            {
                return states.Any(States.Contains);
            }
        }
    }
}
