namespace Shared.Messages
{
    /// <summary>
    /// The light or dark theme has been switched.
    /// </summary>
    public class GTThemeChangedMessage
    {    }
}
