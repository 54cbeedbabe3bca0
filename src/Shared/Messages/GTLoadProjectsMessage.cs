namespace Shared.Messages
{
    /// <summary>
    /// Asks for the projects to be loaded.
    /// </summary>
    public class GTLoadProjectsMessage
    {    }
}
