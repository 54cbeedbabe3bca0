namespace Shared.Messages
{
    /// <summary>
    /// The sync has started and its messages are to be shown.
    /// </summary>
    public class GTStartMessengerMsg
    {    }
}
