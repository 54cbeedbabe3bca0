using System;

namespace Shared.Messages
{
    /// <summary>
    /// The program is about to end; a receiver may stop it (StopShutdown) and lets it go on with InvokeCallback.
    /// </summary>
    public class GTPreShutdownMessage
    {
        private readonly Action _callback;

        public GTPreShutdownMessage(Action callback)
        {
            _callback = callback;
        }

        public bool StopShutdown { get; set; }

        public void InvokeCallback()
        {
            _callback?.Invoke();
        }
    }
}
