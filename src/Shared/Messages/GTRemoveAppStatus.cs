using Shared.AppStatus;
using System;

namespace Shared.Messages
{
    /// <summary>
    /// Asks for a state to be removed from the application status; the callback gets whether it was removed.
    /// </summary>
    public class GTRemoveAppStatus
    {
        public GTRemoveAppStatus(GTAppStates removeState, Action<bool> callback = null)
        {
            RemoveState = removeState;
            Callback = callback;
        }

        public GTAppStates RemoveState { get; }

        public Action<bool> Callback { get; }
    }
}
