namespace Shared.Messages
{
    /// <summary>
    /// The sort order has changed.
    /// </summary>
    public class GTSortChangedMessage
    {    }
}
