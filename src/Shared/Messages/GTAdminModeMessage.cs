namespace Shared.Messages
{
    /// <summary>
    /// The program has entered or left the admin mode.
    /// </summary>
    public class GTAdminModeMessage
    {
        public GTAdminModeMessage(bool active)
        {
            Active = active;
        }

        public bool Active { get; }
    }
}
