using System.Collections.Generic;
using System.Linq;
using NLog;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace Shared.AppStatus
{
    /// <summary>
    /// The application status: adds and removes states as GTAddAppStatus and GTRemoveAppStatus
    /// ask. Every voter (IGTAppStatusVoter) votes on a change and may chain further states to add
    /// or remove; one veto discards the whole change. A change is told with
    /// GTAppStatusChangedMessage; the sender's callback gets whether it was made.
    /// </summary>
    public class GTAppStatusHandler : GTAppStatus
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly List<IGTAppStatusVoter> _voters;

        public GTAppStatusHandler()
        {
            _voters = GTClassUtil.GetInstancesForType<IGTAppStatusVoter>(typeof(IGTAppStatusVoter));
            GTMessenger.Register<GTAddAppStatus>(this, (_, msg) =>
            {
                var added = Add(msg.NewState);
                msg.Callback?.Invoke(added);
            });
            GTMessenger.Register<GTRemoveAppStatus>(this, (_, msg) =>
            {
                var removed = Remove(msg.RemoveState);
                msg.Callback?.Invoke(removed);
            });
        }

        public bool Add(GTAppStates state) => Change(state, true);

        public bool Remove(GTAppStates state) => Change(state, false);

        private bool Change(GTAppStates state, bool add)
        {
            var toBeAdded = new List<GTAppStates>();
            var toBeRemoved = new List<GTAppStates>();
            lock (Sync)
            {
                if (add ? States.Contains(state) : !States.Contains(state))
                {
                    return true;
                }

                var accepted = _voters.All(v => add
                    ? v.VoteAdd(state, this, toBeAdded, toBeRemoved)
                    : v.VoteRemove(state, this, toBeAdded, toBeRemoved));
                if (!accepted)
                {
                    Logger.Debug("App status change {0} {1} refused", add ? "+" : "-", state);
                    return false;
                }

                foreach (var removed in toBeRemoved)
                {
                    States.Remove(removed);
                }

                foreach (var added in toBeAdded)
                {
                    States.Add(added);
                }

                if (add)
                {
                    States.Add(state);
                }
                else
                {
                    States.Remove(state);
                }
            }

            GTMessenger.Send(new GTAppStatusChangedMessage());
            return true;
        }
    }
}
