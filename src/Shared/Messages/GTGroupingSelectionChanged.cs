namespace Shared.Messages
{
    /// <summary>
    /// Another project grouping has been chosen.
    /// </summary>
    public class GTGroupingSelectionChanged
    {
        public GTGroupingSelectionChanged(long currentGroupingId)
        {
            CurrentGroupingId = currentGroupingId;
        }

        public long CurrentGroupingId { get; }
    }
}
