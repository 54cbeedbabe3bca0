namespace Shared.Messages
{
    /// <summary>
    /// Projects have been created, changed or deleted.
    /// </summary>
    public class JalleMexChangedMessage
    {    }
}
