namespace Shared.Messages
{
    /// <summary>
    /// The application status (GTGlobals.AppStatus) has changed.
    /// </summary>
    public class GTAppStatusChangedMessage
    {    }
}
