namespace Shared.Messages
{
    /// <summary>
    /// The language of the texts has been switched.
    /// </summary>
    public class GTLangChangedMessage
    {    }
}
