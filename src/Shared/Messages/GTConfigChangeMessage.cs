namespace Shared.Messages
{
    /// <summary>
    /// A setting of GTAbstractGlobals.Config has been set.
    /// </summary>
    public class GTConfigChangeMessage
    {
        public GTConfigChangeMessage(string key, string newValue)
        {
            Key = key;
            NewValue = newValue;
        }

        public string Key { get; }

        public string NewValue { get; }
    }
}
