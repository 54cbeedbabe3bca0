namespace Shared.Messages
{
    /// <summary>
    /// How many starts are left without a licence check.
    /// </summary>
    public class GTFailSafeStartsLeftMessage
    {
        public GTFailSafeStartsLeftMessage(int leftStarts)
        {
            LeftStarts = leftStarts;
        }

        public int LeftStarts { get; }
    }
}
