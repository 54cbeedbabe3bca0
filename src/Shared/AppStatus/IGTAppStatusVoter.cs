using System.Collections.Generic;
using NLog;
using Shared.Enums.Attributes;

namespace Shared.AppStatus
{
    /// <summary>
    /// Each state change is put to a vote. The vote may add to or remove from toBeAdded and
    /// toBeRemoved to chain further changes; returning false throws away the whole change set.
    /// </summary>
    internal interface IGTAppStatusVoter
    {
        /// <summary>
        /// Validates wether the state change is allowed or not.
        /// </summary>
        /// <param name="newState"></param>
        /// <param name="currentStates"></param>
        /// <param name="toBeAdded"></param>
        /// <param name="toBeRemoved"></param>
        /// <returns>TRUE - changes are valid, FALSE - changes are invalid - changes are discarded.</returns>
        bool VoteAdd(GTAppStates newState, GTAppStatus currentStates, List<GTAppStates> toBeAdded,
            List<GTAppStates> toBeRemoved);
        
        /// <summary>
        /// Validates wether the state change is allowed or not.
        /// </summary>
        /// <param name="removeState"></param>
        /// <param name="currentStates"></param>
        /// <param name="toBeAdded"></param>
        /// <param name="toBeRemoved"></param>
        /// <returns>TRUE - changes are valid, FALSE - changes are invalid - changes are discarded.</returns>
        bool VoteRemove(GTAppStates removeState, GTAppStatus currentStates, List<GTAppStates> toBeAdded,
            List<GTAppStates> toBeRemoved);
    }
}
