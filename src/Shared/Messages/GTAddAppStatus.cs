using Shared.AppStatus;
using System;

namespace Shared.Messages
{
    /// <summary>
    /// Asks for a state to be added to the application status; the callback gets whether it was added.
    /// </summary>
    public class GTAddAppStatus
    {
        public GTAddAppStatus(GTAppStates newState, Action<bool> callback = null)
        {
            NewState = newState;
            Callback = callback;
        }

        public GTAppStates NewState { get; }

        public Action<bool> Callback { get; }
    }
}
