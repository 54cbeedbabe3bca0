namespace Shared.Messages
{
    /// <summary>
    /// A licence server reported an error.
    /// </summary>
    public class GTFlexLicErrorMessage
    {
        public GTFlexLicErrorMessage(string reason)
        {
            Reason = reason;
        }

        public string Reason { get; }
    }
}
