namespace Shared.Messages
{
    /// <summary>
    /// Asks for the user and admin messages to be shown.
    /// </summary>
    public class GTShowUserAlertMessage
    {    }
}
