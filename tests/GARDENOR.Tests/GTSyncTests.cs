/*
 * Tests scheduled synchronization, which GTGlobals drives through static state: the test servers
 * and environment, the AppStatus flags and GTFileUtil.Timeout. Each test changes that state and
 * restores what it set in a finally block. A first run, made while the server folder is missing,
 * expects Syncalert without SyncEnabled. A second run, made after the folder and a file exist,
 * expects the file to be copied, SyncEnabled to be set, and Syncalert and InitSync to be cleared.
 * A separate test checks that a copy from a stream that cannot be read throws and leaves its
 * target untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Database.Model.Templates.System;
using Shared.AppStatus;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Util;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTSyncTests
    {
        private static void WaitFor(Func<bool> condition)
        {
            // Polls at most 300 times at 100 ms each, about 30 seconds, and then returns without
            // failing; the assertions that follow decide the outcome.
            for (var i = 0; i < 300 && !condition(); i++) Thread.Sleep(100);
        }

        [Fact]
        public void TheScheduledSyncCopiesTheServersFilesForAllUsersAndIsEnabledOnceTheServerIsReached()
        {
            var root = GTTestProgramRoot.Create("sync");
            var server = Path.Combine(root, "server");
            var client = Path.Combine(root, "client");
            // On the server the templates sit below an app-system folder, while the expected copy
            // on the client has no such level.
            var serverFolder = Path.Combine(server, GTAppUtil.GetAppSystem(), "userdata", "allusers", "templates");
            IGTStandardSystemEnvs env = new GTTblSystemEnv { SyncDestination = client, SyncInterval = 60 };
            GTGlobals.SetTestEnv(new List<GTSyncServerDto> { new GTSyncServerDto { TxtPath = server } }, env);
            GTGlobals.AppStatus.Add(GTAppStates.SyncMode);
            var copy = Path.Combine(client, "userdata", "allusers", "templates", "start.prt");
            // Timeout is static, so the old value is saved here and written back in finally.
            var timeout = GTFileUtil.Timeout;
            try
            {
                // The server folder is looked for within this time; the test runner's first seconds are slow.
                GTFileUtil.Timeout = 20000;
                GTGlobals.StartSynchronization();
                // This first run happens before the server folder exists.
                WaitFor(() => GTGlobals.AppStatus.Contains(GTAppStates.Syncalert));
                GTGlobals.StopSynchronization();
                Assert.True(GTGlobals.AppStatus.Contains(GTAppStates.Syncalert));
                Assert.False(GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled));

                Directory.CreateDirectory(serverFolder);
                File.WriteAllText(Path.Combine(serverFolder, "start.prt"), "part");
                GTGlobals.StartSynchronization();
                WaitFor(() => GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled));
                GTGlobals.StopSynchronization();

                Assert.Equal("part", File.ReadAllText(copy));
                Assert.False(GTGlobals.AppStatus.Contains(GTAppStates.Syncalert));
                Assert.False(GTGlobals.AppStatus.Contains(GTAppStates.InitSync));
            }
            finally
            {
                GTFileUtil.Timeout = timeout;
                GTGlobals.AppStatus.Remove(GTAppStates.SyncMode);
            }
        }

        [Fact]
        public void AFileThatCannotBeReadLeavesItsTargetAsItWas()
        {
            var root = GTTestProgramRoot.Create("unreadable");
            var source = Path.Combine(root, "source.txt");
            var target = Path.Combine(root, "target.txt");
            File.WriteAllText(source, "new");
            File.WriteAllText(target, "old");

            // A stream opened with FileAccess.Write cannot be read, so the copy is expected to
            // fail before target.txt is touched.
            Assert.ThrowsAny<Exception>(() => GTFileUtil.Copy(new FileStream(source, FileMode.Open, FileAccess.Write), target));

            Assert.Equal("old", File.ReadAllText(target));
        }
    }
}
