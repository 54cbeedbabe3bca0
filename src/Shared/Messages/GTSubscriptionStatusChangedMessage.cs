namespace Shared.Messages
{
    /// <summary>
    /// The status of the subscription or licence has changed.
    /// </summary>
    public class GTSubscriptionStatusChangedMessage
    {    }
}
