using Shared.Enums.ELROTRA;

namespace Shared.Messages
{
    /// <summary>
    /// What the sync server reports about the sync; a value left null is not reported.
    /// </summary>
    public class GTSyncServerInfo
    {
        public string Hour { get; set; }

        public string Minute { get; set; }

        public GTSyncCronType SyncType { get; set; }

        public string Server { get; set; }

        public string Local { get; set; }

        public string Ping { get; set; }

        public string Interval { get; set; }

        public string TimeZone { get; set; }

        public string SyncMethod { get; set; }
    }
}
