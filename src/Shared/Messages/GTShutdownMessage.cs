namespace Shared.Messages
{
    /// <summary>
    /// Asks the program to end.
    /// </summary>
    public class GTShutdownMessage
    {    }
}
