namespace Shared.Messages
{
    /// <summary>
    /// The user has chosen another language in a settings menu.
    /// </summary>
    public class GTLangChangeMessage
    {    }
}
