using System.Collections.Generic;
using System.IO;
using System.Threading;
using Database.Model.Templates.System;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Util;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTSyncTests
    {
        [Fact]
        public void TheScheduledSyncCopiesTheServersFilesForAllUsers()
        {
            var root = GTTestProgramRoot.Create("sync");
            var server = Path.Combine(root, "server");
            var client = Path.Combine(root, "client");
            var serverFolder = Path.Combine(server, GTAppUtil.GetAppSystem(), "userdata", "allusers", "templates");
            Directory.CreateDirectory(serverFolder);
            File.WriteAllText(Path.Combine(serverFolder, "start.prt"), "part");
            IGTStandardSystemEnvs env = new GTTblSystemEnv { SyncDestination = client, SyncInterval = 60 };
            GTGlobals.SetTestEnv(new List<GTSyncServerDto> { new GTSyncServerDto { TxtPath = server } }, env);

            // The server folder is looked for within this time; the test runner's first seconds are slow.
            GTFileUtil.Timeout = 20000;
            GTGlobals.StartSynchronization();
            var copy = Path.Combine(client, "userdata", "allusers", "templates", "start.prt");
            for (var i = 0; i < 300 && !File.Exists(copy); i++) Thread.Sleep(100);
            GTGlobals.StopSynchronization();

            Assert.Equal("part", File.ReadAllText(copy));
        }
    }
}
