/*
 * Checks that GTAppStatusHandler refuses SyncRunning until SyncMode is in the set, then adds,
 * finds and removes it.
 */
using Shared.AppStatus;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTAppStatusTests
    {
        [Fact]
        public void TheSyncVoterRefusesSyncStatesOutsideSyncMode()
        {
            var status = new GTAppStatusHandler();

            // A fresh handler has no SyncMode, so Add returns false and stores nothing.
            Assert.False(status.Add(GTAppStates.SyncRunning));
            Assert.False(status.Contains(GTAppStates.SyncRunning));

            Assert.True(status.Add(GTAppStates.SyncMode));
            Assert.True(status.Add(GTAppStates.SyncRunning));
            Assert.True(status.Contains(GTAppStates.SyncRunning));

            Assert.True(status.Remove(GTAppStates.SyncRunning));
            Assert.False(status.Contains(GTAppStates.SyncRunning));
        }
    }
}
