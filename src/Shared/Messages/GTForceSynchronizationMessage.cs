namespace Shared.Messages
{
    /// <summary>
    /// Asks the sync to run now.
    /// </summary>
    public class GTForceSynchronizationMessage
    {    }
}
