namespace Shared.Messages
{
    /// <summary>
    /// Shows or hides the support entries.
    /// </summary>
    public class GTShowSupport
    {
        public GTShowSupport(bool show)
        {
            Show = show;
        }

        public bool Show { get; }
    }
}
