namespace Shared.Messages
{
    /// <summary>
    /// The configuration database has been written.
    /// </summary>
    public class GTDbAfterSaveMessage
    {    }
}
