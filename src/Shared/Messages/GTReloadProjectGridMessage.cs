namespace Shared.Messages
{
    /// <summary>
    /// The project grid is to be loaded again.
    /// </summary>
    public class GTReloadProjectGridMessage
    {    }
}
