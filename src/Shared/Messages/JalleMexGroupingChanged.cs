namespace Shared.Messages
{
    /// <summary>
    /// The grouping of the projects has changed.
    /// </summary>
    public class JalleMexGroupingChanged
    {    }
}
