using System;

namespace Shared.Messages
{
    /// <summary>
    /// A database has been loaded; Throttle is the minutes within which a reload is skipped.
    /// </summary>
    public class GTDatabaseLoaded
    {
        public GTDatabaseLoaded(string dbPath, int throttle, Action callback)
        {
            DbPath = dbPath;
            Throttle = throttle;
            Callback = callback;
        }

        public string DbPath { get; }

        public int Throttle { get; }

        public Action Callback { get; }
    }
}
