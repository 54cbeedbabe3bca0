namespace Shared.Messages
{
    /// <summary>
    /// The main window has been rendered.
    /// </summary>
    public class GTWindowRenderedMessage
    {    }
}
