namespace Shared.Messages
{
    /// <summary>
    /// Asks how many user and admin messages there are; the receivers fill in the counts.
    /// </summary>
    public class GTRequestAlertMessageCount
    {
        public int Count { get; set; }

        public int UnreadCount { get; set; }
    }
}
