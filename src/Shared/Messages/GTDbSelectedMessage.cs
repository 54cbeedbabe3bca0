/*
 * Carries the path and database to load, plus either a throttle or a callback, fixed when built.
 */
using System;

namespace Shared.Messages
{
    /// <summary>
    /// Asks for another database to be loaded.
    /// </summary>
    public class GTDbSelectedMessage
    {
        public GTDbSelectedMessage(string path, string db, int throttle = 0)
        {
            Path = path;
            Db = db;
            Throttle = throttle;
        }

        /// <summary>
        /// Throttle is 0 through this constructor, so throttle and callback never come together.
        /// </summary>
        public GTDbSelectedMessage(string path, string db, Action callback)
            : this(path, db)
        {
            Callback = callback;
        }

        public string Path { get; }

        public string Db { get; }

        public int Throttle { get; }

        public Action Callback { get; }
    }
}
