using System;

namespace Shared.Messages
{
    /// <summary>
    /// Asks for the configuration database to be saved; Execute hands on the result.
    /// </summary>
    public class GTSaveDatabaseMessage
    {
        private readonly Action<bool, string> _callback;

        public GTSaveDatabaseMessage(Action<bool, string> callback)
        {
            _callback = callback;
        }

        public bool WasExecuted { get; set; }

        public void Execute(bool result, string error)
        {
            WasExecuted = true;
            _callback?.Invoke(result, error);
        }
    }
}
