namespace Shared.Messages
{
    /// <summary>
    /// The sync has ended; SyncTime tells when.
    /// </summary>
    public class GTSuccessSyncMessage
    {
        public GTSuccessSyncMessage(string syncTime)
        {
            SyncTime = syncTime;
        }

        public string SyncTime { get; }
    }
}
