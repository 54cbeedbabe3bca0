/*
 * Synchers for Creo folders under parametric, active only when a GTGenericCreoAppDefinition is
 * registered or gardenor_forceSyncAll is given. The data and toolkit synchers narrow the
 * SyncWorker roots to their subfolder and call FindDifferences(true). The configuration syncer
 * instead passes its folder to SearchGivenFolders and calls FindDifferences with no argument. The
 * toolkit syncher also disables itself while a process named xtop runs, and reports this through
 * XtopFound app status messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using GARDENOR.Core;
using GARDENOR.Core.DApp.Creo;
using Shared.Util;
using Shared.AppStatus;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared;

namespace GARDENOR.Sync
{
    public abstract class GTAbstractCreoSyncher<Sh, Th> : GTGenericFileSyncher<Sh, Th>, IGTFileSyncher
        where Sh : IGTSyncFileReadHandler
        where Th : IGTSyncFileWriteHandler
    {
        protected GTAbstractCreoSyncher(string name, GTAppStates syncRunningFlag = GTAppStates.SystemSyncRunning) : base(name, syncRunningFlag)
        {
        }

        protected override void CheckRequirements()
        {
            base.CheckRequirements();
            // Here the registry is asked for the GTGenericCreoAppDefinition class rather than an
            // interface. The base result is kept, since && binds before ||.
            Disabled = Disabled || !GTAbstractGlobals.CmdArgs.ContainsKey("gardenor_forceSyncAll") && !GTAppDefinitionRegistry.GetRegistry().Contains(typeof(GTGenericCreoAppDefinition));
        }
    }

    class GTCreoDataFolderSyncher<Sh, Th> : GTAbstractCreoSyncher<Sh, Th> where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
    {
        private readonly string _folderToWatch = Path.Combine("parametric", "data");
        public GTCreoDataFolderSyncher() : base("Creo Data Folder Syncher", GTAppStates.SystemSyncRunning)
        {
        }

        protected override void CheckFilesToCopy()
        {
            // Does no work when parametric/data is absent under the source root.
            if (!GTFileUtil.DirectoryExists(Path.Combine(SyncWorker.SourceFileHandler.Source, _folderToWatch)))
                return;

            string sourcePath = Path.Combine(SyncWorker.SourceFileHandler.Source, _folderToWatch);
            string destinationPath = Path.Combine(SyncWorker.DestinationFileHandler.Destination, _folderToWatch);

            SearchExplicitFolderRecursive(sourcePath, destinationPath);
            SyncWorker.DestinationFileHandler.Destination = destinationPath;
            SyncWorker.SourceFileHandler.Source = sourcePath;

            FindDifferences(true);
        }
    }

    class GTCreoConfigurationSyncer<Sh, Th> : GTAbstractCreoSyncher<Sh, Th>, IJalleMexSyncher where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
    {
        private readonly string _folderToWatch = Path.Combine("parametric", "configuration");
        public GTCreoConfigurationSyncer() : base("Creo Configuration Syncher", GTAppStates.SystemSyncRunning)
        {
        }

        protected override void CheckFilesToCopy()
        {
            // One-item list, so only parametric/configuration is searched; the worker's roots are
            // not narrowed in this syncher.
            var folders = new List<string> { _folderToWatch };
            SearchGivenFolders(folders);
            FindDifferences();
        }
    }

    internal class GTToolkitSyncher<Sh, Th> : GTAbstractCreoSyncher<Sh, Th> where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
    {
        private readonly string _folderToWatch = Path.Combine("parametric", "apps");
        /// <summary>
        /// Runs under the CreoSyncRunning state rather than SystemSyncRunning.
        /// </summary>
        public GTToolkitSyncher() : base("Creo Toolkit Syncher", GTAppStates.CreoSyncRunning)
        {

        }

        protected override void CheckFilesToCopy()
        {
            // Unlike the other synchers, this one makes no existence check on the source subfolder
            // before searching.
            string sourcePath = Path.Combine(SyncWorker.SourceFileHandler.Source, _folderToWatch);
            string destinationPath = Path.Combine(SyncWorker.DestinationFileHandler.Destination, _folderToWatch);

            SearchExplicitFolderRecursive(sourcePath, destinationPath);
            SyncWorker.DestinationFileHandler.Destination = destinationPath;
            SyncWorker.SourceFileHandler.Source = sourcePath;

            FindDifferences(true);
        }

        /// <summary>
        /// Base checks run first. A running xtop process then forces Disabled to true, while its
        /// absence only removes the XtopFound status and does not re-enable a syncher the base
        /// already disabled.
        /// </summary>
        protected override void CheckRequirements()
        {
            base.CheckRequirements();
            // Any exception from the process lookup, logging or messaging is ignored, leaving
            // Disabled as it was at that point.
            try
            {
                // GetProcessesByName matches the process name without its extension; an empty
                // array means no xtop is running.
                if (Process.GetProcessesByName("xtop").Length == 0)
                {
                    GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.XtopFound));
                }
                else
                {
                    Logger.Info("Creo is running disable sync of toolkit applications.");
                    Disabled = true;
                    GTMessenger.Send(new GTAddAppStatus(GTAppStates.XtopFound));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
