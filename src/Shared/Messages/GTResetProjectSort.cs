namespace Shared.Messages
{
    /// <summary>
    /// The sort order of the projects is to be reset.
    /// </summary>
    public class GTResetProjectSort
    {    }
}
