using System;

namespace Shared.Messages
{
    /// <summary>
    /// The application definitions have been read; the projects can be built.
    /// </summary>
    public class GTAppDefinitionBuildedMessage
    {
        private readonly Action _callback;

        public GTAppDefinitionBuildedMessage(bool force, Action callback)
        {
            Force = force;
            _callback = callback;
        }

        public bool Force { get; }

        public void InvokeCallback()
        {
            _callback?.Invoke();
        }
    }
}
