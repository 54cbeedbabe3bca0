using System;
using System.IO;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.Quartz;
using GARDENOR.Sync;
using NLog;
using Shared;
using Shared.AppStatus;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Shared
{
    /// <summary>
    /// Decides how the program runs: from a network share (Network), locally with a sync server on
    /// the network (SyncMode), or locally with everything on this machine (Local).
    /// </summary>
    public static class GTRunModeHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>The recipient of the sync requests, kept for the program's life.</summary>
        private static readonly object SyncRecipient = new object();

        /// <summary>
        /// An empty path, or one on a local drive, is local; UNC paths, URLs and mapped network
        /// drives are not.
        /// </summary>
        public static bool CheckIsLocal(string path)
        {
            if (path.IsEmpty()) return true;
            if (path.IsUncDrive() || path.IsValidHttpUrl(true)) return false;

            try
            {
                var root = Path.GetPathRoot(path);
                return root.IsEmpty() || new DriveInfo(root).DriveType != DriveType.Network;
            }
            catch (ArgumentException)
            {
                return true;
            }
        }

        public static GTAppStates GetRunMode(string syncServerPath)
        {
            if (!CheckIsLocal(GTAppUtil.GetRootDir())) return GTAppStates.Network;

            return CheckIsLocal(syncServerPath) ? GTAppStates.Local : GTAppStates.SyncMode;
        }

        /// <summary>
        /// The states the command line gives at the start: Admin (-gardenor:admin) or Starter, then
        /// Worker, NoGui, StartMinimized and Debug as switched on. Hotline comes only from the
        /// hotline login.
        /// </summary>
        public static GTAppStates[] GetStartStates(GTCmdArgHandler args)
        {
            var states = new System.Collections.Generic.List<GTAppStates>
            {
                args.ContainsKey(GTCommandArgs.AdminGardenor) ? GTAppStates.Admin : GTAppStates.Starter
            };
            if (args.ContainsKey(GTCommandArgs.Worker)) states.Add(GTAppStates.Worker);
            if (args.ContainsKey(GTCommandArgs.NoGui)) states.Add(GTAppStates.NoGui);
            if (args.ContainsKey(GTCommandArgs.StartMinimized)) states.Add(GTAppStates.StartMinimized);
            if (args.ContainsKey(GTCommandArgs.GardenorDebug)) states.Add(GTAppStates.Debug);
            return states.ToArray();
        }

        /// <summary>
        /// Once the database is chosen: its system settings, then in the configurator the lock on
        /// the main server (read-only where another holds it) and the admin mode, then the run mode
        /// from the sync servers those settings give.
        /// </summary>
        public static void ApplyDatabaseSettings(bool admin)
        {
            GTGlobals.ResetSystemEnvs();
            if (admin)
            {
                if (!GTDataBase.GetInstance().TryLockOnMain()) GTMessenger.Send(new GTAddAppStatus(GTAppStates.AdminReadOnly));
                GTMessenger.Send(new GTAdminModeMessage(true));
            }

            // The run mode of a configuration opened before gives way to this one's.
            var runMode = GetRunMode(GetMainSyncServerPath());
            foreach (var other in new[] { GTAppStates.Local, GTAppStates.Network, GTAppStates.SyncMode })
            {
                if (other != runMode) GTMessenger.Send(new GTRemoveAppStatus(other));
            }

            GTMessenger.Send(new GTAddAppStatus(runMode));
        }

        /// <summary>
        /// The configurator opens another configuration as the end closes this one (it asks to save
        /// the changes and releases this admin's lock; Abort keeps this one open), then with the
        /// other's sync servers, system settings, lock and run mode, as at the start, without the
        /// first's change of authentication provider; the first's sync stops, and in sync mode the
        /// other's starts as at the start.
        /// </summary>
        public static void OpenOtherConfiguration(string databaseFile)
        {
            PreShutdown(() =>
            {
                GTDataBase.GetInstance().ChangeDatabase(databaseFile);
                GTGlobals.ResetSyncServer();
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.AdminReadOnly));
                GTGlobals.AuthChanged = false;
                ApplyDatabaseSettings(true);
                if (GTGlobals.FileSyncerJob != null) GTGlobals.StopSynchronization();
                StartSynchronizationInSyncMode();
            });
        }

        /// <summary>
        /// In sync mode (unless -gardenor:noSync) the file sync starts, with its controller, which
        /// starts it on this configuration's interval and when one is asked for
        /// (GTForceSynchronizationMessage). In another run mode no sync can be asked for.
        /// </summary>
        public static void StartSynchronizationInSyncMode()
        {
            GTMessenger.Unregister<GTForceSynchronizationMessage>(SyncRecipient);
            if (!GTGlobals.AppStatus.Contains(GTAppStates.SyncMode) || GTAbstractGlobals.CmdArgs.ContainsKey(GTCommandArgs.NoSync)) return;

            GTGlobals.StartSynchronization();
            var controller = new GTFileSyncControllerJob();
            GTQuartzScheduler.GetInstance().StartJobAsync(controller.Job, controller.Trigger, true).Wait();
            GTMessenger.Register<GTForceSynchronizationMessage>(SyncRecipient, (_, _) => GTMessenger.Send(new GTAddAppStatus(GTAppStates.ManualSync)));
        }

        /// <summary>
        /// The configurator asks its database first (copy back, lock release), which may stop the
        /// shutdown; the starter and the worker end at once.
        /// </summary>
        public static void PreShutdown(Action shutdown)
        {
            GTPreShutdownMessage message = null;
            message = new GTPreShutdownMessage(() =>
            {
                if (!message.StopShutdown) shutdown();
            });
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin)) GTMessenger.Send(message);
            else message.InvokeCallback();
        }

        private static string GetMainSyncServerPath()
        {
            try
            {
                var servers = GTGlobals.GetSyncServer;
                return (servers.Find(x => x.IsMain) ?? (servers.Count > 0 ? servers[0] : null))?.TxtPath;
            }
            catch (Exception e)
            {
                Logger.Debug(e);
                return null;
            }
        }
    }
}
