/*
 * Checks how the program starts and ends: which run states the command-line switches give, how
 * release numbers compare, how the main sync server's lock is taken, kept or released, and when
 * shutdown asks the user before ending. The tests change process-wide state (the app status set,
 * the test environment, the current directory, message handlers and scheduled jobs) and undo it in
 * finally blocks. This cleanup matters because the following tests read the same globals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDENOR.Core.DApp.CoCreate;
using GARDENOR.Shared;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Quartz;
using MahApps.Metro.Controls.Dialogs;
using Quartz;
using Shared.AppStatus;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Xunit;

namespace GARDENOR.Tests
{
    public class GTStartTests
    {
        [Fact]
        public void TheCommandLineChoosesConfiguratorOrStarterAndTheirFlags()
        {
            // The admin and worker switches give the Admin state and then the Worker state, in
            // that order.
            Assert.Equal(new[] { GTAppStates.Admin, GTAppStates.Worker },
                GTRunModeHelper.GetStartStates(GTCmdArgHandlerTests.Parse(@"C:\GARDENOR\GARDENOR.exe", "-gardenor:admin", "-gardenor:worker")));
            // The hotline's rights come only from its login, not from the switch.
            Assert.Equal(new[] { GTAppStates.Starter, GTAppStates.NoGui },
                GTRunModeHelper.GetStartStates(GTCmdArgHandlerTests.Parse(@"C:\GARDENOR\GARDENOR.exe", "-gardenor:noGui", "-gardenor:p=Creo 11", "-gardenor:hotline")));
        }

        [Fact]
        public void AModelingReleaseWithATwoDigitPartStillSortsBelowTheNextMajorRelease()
        {
            var strategy = new GTModelingStrategy("20.4");

            // A two-digit minor part must not lift 19.10 above 20.0, so comparing the parts as
            // text or joining their digits would fail here.
            Assert.True(strategy.ConvertToComparableVersion("20.0.0.0") > strategy.ConvertToComparableVersion("19.10.0.0"));
        }

        [Fact]
        public void AMainSyncServerOnTheNetworkGivesSyncModeAndAnotherAdminsLockStaysAfterTheEnd()
        {
            var root = GTTestProgramRoot.Create("runmode");
            var current = Environment.CurrentDirectory;
            // With the test's root as the current directory, the server's database folder resolves
            // inside it. The old directory is restored in finally.
            Directory.SetCurrentDirectory(root);
            try
            {
                // A share on the network; here a folder of that name in the test's root, which
                // holds the lock.
                const string server = @"\\syncserver\GTSTARTER\caddepot";
                var lockFile = Path.Combine(GTAppUtil.GetDatabaseFolder(server, true), ".lock");
                Directory.CreateDirectory(Path.GetDirectoryName(lockFile));
                // The lock names another user, so this run does not own it.
                File.WriteAllText(lockFile, "someone@elsewhere");
                GTGlobals.SetTestEnv(new List<GTSyncServerDto> { new GTSyncServerDto { TxtPath = server, IsMain = true } }, new GTTblSystemEnv());

                // With a main server configured, applying the settings must add SyncMode. Because
                // the lock belongs to someone else, the admin is also marked AdminReadOnly.
                GTRunModeHelper.ApplyDatabaseSettings(true);
                GTGlobals.AppStatus.Add(GTAppStates.Admin);
                var ended = 0;
                // The end callback must run exactly once, and the other admin's lock text must be
                // unchanged afterwards.
                GTRunModeHelper.PreShutdown(() => ended++);

                Assert.True(GTGlobals.AppStatus.Contains(GTAppStates.SyncMode));
                Assert.True(GTGlobals.AppStatus.Contains(GTAppStates.AdminReadOnly));
                Assert.Equal(1, ended);
                Assert.Equal("someone@elsewhere", File.ReadAllText(lockFile));
            }
            finally
            {
                GTGlobals.AppStatus.Remove(GTAppStates.SyncMode);
                GTGlobals.AppStatus.Remove(GTAppStates.AdminReadOnly);
                GTGlobals.AppStatus.Remove(GTAppStates.Admin);
                // Leaving admin mode through the messenger resets whatever listens for that
                // message, for the tests that follow.
                GTMessenger.Send(new GTAdminModeMessage(false));
                Directory.SetCurrentDirectory(current);
            }
        }

        [Fact]
        public void OpeningAnotherConfigurationReleasesThisAdminsLockAndLeavesOnlyItsRunModeAndSync()
        {
            var root = GTTestProgramRoot.Create("openother");
            var current = Environment.CurrentDirectory;
            Directory.SetCurrentDirectory(root);
            try
            {
                // The first configuration's main server is a share on the network (here a folder
                // of that name in the test's root, where its lock is); the other names no server.
                const string server = @"\\syncserver\GTSTARTER\caddepot";
                var lockFile = Path.Combine(GTAppUtil.GetDatabaseFolder(server, true), ".lock");
                Directory.CreateDirectory(Path.GetDirectoryName(lockFile));
                var other = Path.Combine(root, "other.db");
                File.WriteAllText(other, string.Empty);
                var servers = new List<GTSyncServerDto> { new GTSyncServerDto { TxtPath = server, IsMain = true } };
                GTGlobals.SetTestEnv(servers, new GTTblSystemEnv());
                GTGlobals.AppStatus.Add(GTAppStates.Admin);
                // No one holds the lock here, so applying the settings as admin creates it, as the
                // next assertion checks.
                GTRunModeHelper.ApplyDatabaseSettings(true);
                Assert.True(File.Exists(lockFile));
                // Its sync as the start sets it up in sync mode, daily, so that it does not run here.
                GTGlobals.SetTestEnv(servers, new GTTblSystemEnv { SyncCronType = GTSyncCronType.Daily });
                // This starts the sync job that opening the other configuration must tear down.
                GTRunModeHelper.StartSynchronizationInSyncMode();

                // The other database names no server, so the program must release this admin's
                // lock, drop SyncMode and switch to Local.
                GTRunModeHelper.OpenOtherConfiguration(other);

                Assert.False(File.Exists(lockFile));
                Assert.True(GTGlobals.AppStatus.Contains(GTAppStates.Local));
                Assert.False(GTGlobals.AppStatus.Contains(GTAppStates.SyncMode));
                // Nothing is left to trigger the first one's sync, and none can be asked for.
                Assert.Null(GTGlobals.FileSyncerJob);
                // A forced sync request after the switch must not set ManualSync.
                GTMessenger.Send(new GTForceSynchronizationMessage());
                Assert.False(GTGlobals.AppStatus.Contains(GTAppStates.ManualSync));
            }
            finally
            {
                // The sync controller job is stopped in case it is still scheduled, so it cannot
                // run during later tests.
                GTQuartzScheduler.GetInstance().StopJob(new JobKey("SyncController", "SyncController"));
                GTGlobals.AppStatus.Remove(GTAppStates.InitSync);
                GTGlobals.AppStatus.Remove(GTAppStates.SyncAlertServerUpdate);
                GTGlobals.AppStatus.Remove(GTAppStates.Local);
                GTGlobals.AppStatus.Remove(GTAppStates.SyncMode);
                GTGlobals.AppStatus.Remove(GTAppStates.Admin);
                GTMessenger.Send(new GTAdminModeMessage(false));
                ((GTAbstractDataBase)GTDataBase.GetInstance()).Entities = null;
                Directory.SetCurrentDirectory(current);
            }
        }

        [Fact]
        public void TheStarterEndsAtOnceAndTheConfiguratorStaysWhenItsDatabaseIsNotSaved()
        {
            var ended = 0;
            // Without the Admin state and with no question handler registered, PreShutdown ends at
            // once and calls the callback once.
            GTRunModeHelper.PreShutdown(() => ended++);
            Assert.Equal(1, ended);

            var root = GTTestProgramRoot.Create("shutdown");
            var server = Path.Combine(root, "server");
            GTGlobals.SetTestEnv(new List<GTSyncServerDto> { new GTSyncServerDto { TxtPath = server, IsMain = true } }, new GTTblSystemEnv());
            var database = Path.Combine(GTAppUtil.GetDatabaseFolder(server, true), "elrotra.db");
            Directory.CreateDirectory(Path.GetDirectoryName(database));
            // An empty database file under the main server's folder lets ChangeDatabase and the
            // lock succeed without real data.
            File.WriteAllText(database, string.Empty);
            GTAppUtil.SetAppData(Path.Combine(root, "appdata"));
            GTDataBase.GetInstance().ChangeDatabase(database);
            Assert.True(GTDataBase.GetInstance().TryLockOnMain());
            GTGlobals.AppStatus.Add(GTAppStates.Admin);
            GTMessenger.Send(new GTAdminModeMessage(true));
            // With admin mode on and the database marked as saved, the next PreShutdown has to ask
            // the user before it can end.
            GTMessenger.Send(new GTDbAfterSaveMessage());
            // Save the changes: yes; the copy fails; close anyway: no.
            var answers = new Queue<MessageDialogResult>(new[] { MessageDialogResult.Affirmative, MessageDialogResult.Negative });
            var admin = new object();
            // Each question is answered with the next queued result. Dequeue throws if more than
            // two questions are asked.
            GTMessenger.Register<GTAskUserMessage>(admin, (_, m) => m.Callback(answers.Dequeue()));
            try
            {
                GTRunModeHelper.PreShutdown(() => ended++);
            }
            finally
            {
                GTMessenger.Unregister<GTAskUserMessage>(admin);
                GTGlobals.AppStatus.Remove(GTAppStates.Admin);
                GTMessenger.Send(new GTAdminModeMessage(false));
                // EF builds no model of the program's entities under Mono: the other tests read
                // the data layer's cache without a database.
                ((GTAbstractDataBase)GTDataBase.GetInstance()).Entities = null;
            }

            // Both answers must be used up. The callback count stays at 1, meaning the
            // configurator did not end after the copy failed and the user declined to close.
            Assert.Empty(answers);
            Assert.Equal(1, ended);
        }
    }
}
