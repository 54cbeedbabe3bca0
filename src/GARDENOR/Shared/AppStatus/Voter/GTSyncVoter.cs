/*
 * Decides whether a sync-related application state may be added to or removed from the current
 * GTAppStatus, and queues follow-up changes into the caller's toBeAdded and toBeRemoved lists.
 * Only states whose voter attribute is "SyncStates" are examined; all others are accepted with
 * nothing queued. VoteAdd runs its guard checks in a fixed order. CheckSyncState then settles
 * conflicts between the disabled, alert and paused states, and CheckSyncRunningFlags keeps the
 * SyncRunning summary flag in step with the individual running flags. VoteRemove mirrors this,
 * with CheckRemoveOtherState dropping SyncRunning once no running flag is left.
 */
using Shared.AppStatus;
using Shared.Enums;

namespace GARDENOR.Shared.AppStatus.Voter
{
  using System.Collections.Generic;

  using global::Shared.Enums;
  using global::Shared.Extensions;

  internal class GTSyncVoter : IGTAppStatusVoter
  {
    #region Methods

    /// <summary>
    /// Returns false to vote against adding newState. When it returns true, extra changes may have
    /// been queued in toBeAdded and toBeRemoved. Earlier shortcuts win over later rules.
    /// </summary>
    public bool VoteAdd(GTAppStates newState, GTAppStatus currentStates, List<GTAppStates> toBeAdded, List<GTAppStates> toBeRemoved)
    {
      if (MustBeVoted(newState) is false)
      {
        return true;
      }

      // These two are accepted before the SyncMode/Worker check, so they pass even when neither of
      // those states is set, and they queue nothing.
      if (newState == GTAppStates.SyncAlertServerUpdate ||
          newState == GTAppStates.ManualSync)
      {
        return true;
      }

      // Every other sync state needs SyncMode or Worker to be present.
      if (currentStates.Contains(GTAppStates.SyncMode) is false &&
          currentStates.Contains(GTAppStates.Worker) is false)
      {
        return false;
      }

      if (currentStates.Contains(GTAppStates.SyncAlertServerUpdate) is false &&
          newState == GTAppStates.SyncEnabled)
      {
        return false;
      }

      // Entering UnderConstruction is refused while a sync is running. Otherwise the sync switches
      // are cleared and SyncPaused is set, which VoteRemove reverses when UnderConstruction goes
      // away.
      if (newState is GTAppStates.UnderConstruction)
      {
        if (currentStates.Contains(GTAppStates.SyncRunning))
        {
          return false;
        }

        toBeRemoved.Add(GTAppStates.Syncalert);
        toBeRemoved.Add(GTAppStates.SyncDisabled);
        toBeRemoved.Add(GTAppStates.SyncEnabled);
        toBeRemoved.Add(GTAppStates.ManualSync);
        toBeAdded.Add(GTAppStates.SyncPaused);
        return true;
      }

      // The && short-circuits, so running flags are only queued when CheckSyncState accepted. For
      // example, adding DbIsSyncing queues SyncRunning for adding and InitSync for removal.
      return CheckSyncState(newState, currentStates, toBeRemoved) && CheckSyncRunningFlags(newState, toBeAdded, toBeRemoved);
    }

    /// <summary>
    /// Same contract as VoteAdd, for removing removeState.
    /// </summary>
    public bool VoteRemove(GTAppStates removeState, GTAppStatus currentStates, List<GTAppStates> toBeAdded, List<GTAppStates> toBeRemoved)
    {
      if (MustBeVoted(removeState) is false)
      {
        return true;
      }

      // Handled before the SyncMode/Worker check, so leaving UnderConstruction swaps SyncPaused
      // back to SyncEnabled regardless of those states.
      if (removeState is GTAppStates.UnderConstruction)
      {
        toBeRemoved.Add(GTAppStates.SyncPaused);
        toBeAdded.Add(GTAppStates.SyncEnabled);
        return true;
      }

      if (currentStates.Contains(GTAppStates.SyncMode) is false &&
          currentStates.Contains(GTAppStates.Worker) is false)
      {
        return false;
      }

      return CheckRemoveOtherState(removeState, currentStates, toBeRemoved, toBeAdded);
    }

    /// <summary>
    /// Always returns true and only queues side effects. SyncRunning is dropped only when the
    /// removed flag was the last of DbIsSyncing, CreoSyncRunning, SystemSyncRunning and
    /// IgnoreSnycFlags. For example, removing CreoSyncRunning while DbIsSyncing is set leaves
    /// SyncRunning in place.
    /// </summary>
    private static bool CheckRemoveOtherState(GTAppStates removeState, GTAppStatus currentStates, ICollection<GTAppStates> toBeRemoved, ICollection<GTAppStates> toBeAdded)
    {
      switch (removeState)
      {
        case GTAppStates.SyncAlertServerUpdate:
          toBeAdded.Add(GTAppStates.SyncEnabled);
          break;
        case GTAppStates.DbIsSyncing:
          if (currentStates.ContainsOne(GTAppStates.CreoSyncRunning, GTAppStates.SystemSyncRunning, GTAppStates.IgnoreSnycFlags) is false)
          {
            toBeRemoved.Add(GTAppStates.SyncRunning);
          }

          break;
        case GTAppStates.CreoSyncRunning:
          if (currentStates.ContainsOne(GTAppStates.DbIsSyncing, GTAppStates.SystemSyncRunning, GTAppStates.IgnoreSnycFlags) is false)
          {
            toBeRemoved.Add(GTAppStates.SyncRunning);
          }

          break;
        case GTAppStates.SystemSyncRunning:
          if (currentStates.ContainsOne(GTAppStates.DbIsSyncing, GTAppStates.CreoSyncRunning, GTAppStates.IgnoreSnycFlags) is false)
          {
            toBeRemoved.Add(GTAppStates.SyncRunning);
          }

          break;
        // Same rule as the cases above, written with an early break.
        case GTAppStates.IgnoreSnycFlags:
          if (currentStates.ContainsOne(GTAppStates.DbIsSyncing, GTAppStates.CreoSyncRunning, GTAppStates.SystemSyncRunning))
          {
            break;
          }

          toBeRemoved.Add(GTAppStates.SyncRunning);
          break;
      }

      return true;
    }

    /// <summary>
    /// Any of the four running flags implies SyncRunning and ends InitSync; other states queue
    /// nothing. Always returns true.
    /// </summary>
    private static bool CheckSyncRunningFlags(GTAppStates newState, ICollection<GTAppStates> toBeAdded, ICollection<GTAppStates> toBeRemoved)
    {
      switch (newState)
      {
        case GTAppStates.InitSync:
          // dont set sync running
          return true;
        case GTAppStates.CreoSyncRunning:
        case GTAppStates.DbIsSyncing:
        case GTAppStates.SystemSyncRunning:
        case GTAppStates.IgnoreSnycFlags:
          toBeAdded.Add(GTAppStates.SyncRunning);
          toBeRemoved.Add(GTAppStates.InitSync);
          break;
      }

      return true;
    }

    /// <summary>
    /// Returns false on a conflict before queuing anything, so a rejected vote leaves toBeRemoved
    /// unchanged.
    /// </summary>
    private static bool CheckSyncState(GTAppStates newState, GTAppStatus currentStates, ICollection<GTAppStates> toBeRemoved)
    {
      switch (newState)
      {
        // SyncDisabled is refused while paused and clears the alert, enabled and manual states.
        case GTAppStates.SyncDisabled:
          if (currentStates.Contains(GTAppStates.SyncPaused))
          {
            return false;
          }

          toBeRemoved.Add(GTAppStates.Syncalert);
          toBeRemoved.Add(GTAppStates.SyncAlertServerUpdate);
          toBeRemoved.Add(GTAppStates.SyncEnabled);
          toBeRemoved.Add(GTAppStates.ManualSync);
          break;
        // Syncalert is refused while paused or disabled, and replaces SyncEnabled and ManualSync.
        case GTAppStates.Syncalert:
          if (currentStates.Contains(GTAppStates.SyncPaused) ||
              currentStates.Contains(GTAppStates.SyncDisabled))
          {
            return false;
          }

          toBeRemoved.Add(GTAppStates.SyncEnabled);
          toBeRemoved.Add(GTAppStates.ManualSync);
          break;
        case GTAppStates.SyncEnabled:
          if (currentStates.Contains(GTAppStates.SyncPaused) ||
              currentStates.Contains(GTAppStates.SyncAlertServerUpdate) || 
              currentStates.Contains(GTAppStates.Syncalert))
          {
            return false;
          }

          toBeRemoved.Add(GTAppStates.SyncDisabled);
          break;
        // Starting a sync lifts SyncDisabled.
        case GTAppStates.SyncRunning:
          toBeRemoved.Add(GTAppStates.SyncDisabled);
          break;
      }

      return true;
    }

    /// <summary>
    /// States from other groups fail this comparison and are passed through by both vote methods.
    /// </summary>
    private static bool MustBeVoted(GTAppStates state)
    {
      return state.GetAppStatusVoterAttribute() == "SyncStates";
    }

    #endregion
  }
}
