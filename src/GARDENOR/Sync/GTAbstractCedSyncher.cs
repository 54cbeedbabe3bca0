/*
 * Syncs three subfolders under elements_direct (configuration, apps, data) for co-create apps. The
 * abstract base adds a requirement check, and each concrete syncher narrows the shared
 * SyncWorker's source and destination roots to its subfolder before comparing. Each
 * CheckFilesToCopy first confirms that the subfolder exists under the source root. It then
 * searches the folder pair recursively, rewrites the worker's roots and calls
 * FindDifferences(true). The order matters because the search receives paths built from the old
 * roots.
 */
using System.IO;
using GARDENOR.Core;
using GARDENOR.Core.DApp.CoCreate;
using Shared.Util;
using Shared;
using Shared.AppStatus;

namespace GARDENOR.Sync
{
    public abstract class GTAbstractCedSyncher<Sh, Th> : GTGenericFileSyncher<Sh, Th>, IGTFileSyncher, IJalleMexSyncher
        where Sh : IGTSyncFileReadHandler
        where Th : IGTSyncFileWriteHandler
    {

        protected GTAbstractCedSyncher(string name, GTAppStates syncRunningFlag = GTAppStates.SystemSyncRunning) : base(name, syncRunningFlag)
        {
        }

        protected override void CheckRequirements()
        {
            base.CheckRequirements();
            // Disables the syncher unless it is forced by gardenor_forceSyncAll or an
            // IGTCoCreateDefinition is registered. A disable set by the base check is kept, since
            // && binds before ||.
            Disabled = Disabled || !GTAbstractGlobals.CmdArgs.ContainsKey("gardenor_forceSyncAll") && !GTAppDefinitionRegistry.GetRegistry().Contains(typeof(IGTCoCreateDefinition));
        }
    }

    class GTCedConfigurationSyncher<Sh, Th> : GTAbstractCedSyncher<Sh, Th> where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
    {
        /// <summary>
        /// Relative path joined onto both roots. For example, a source root S gives
        /// S/elements_direct/configuration, using the platform's separator.
        /// </summary>
        private readonly string FolderToWatch = Path.Combine("elements_direct", "configuration");
        public GTCedConfigurationSyncher() : base("Ced Configuration Syncher", GTAppStates.SystemSyncRunning)
        {

        }

        protected override void CheckFilesToCopy()
        {
            // Returns with nothing searched or compared when the subfolder is missing at the
            // source; the destination subfolder is not checked.
            if (!GTFileUtil.DirectoryExists(Path.Combine(SyncWorker.SourceFileHandler.Source, FolderToWatch)))
                return;

            string sourcePath = Path.Combine(SyncWorker.SourceFileHandler.Source, FolderToWatch);
            string destinationPath = Path.Combine(SyncWorker.DestinationFileHandler.Destination, FolderToWatch);

            SearchExplicitFolderRecursive(sourcePath, destinationPath);
            // From here on, the worker's roots point at the subfolder itself, so
            // FindDifferences(true) starts its comparison at that level.
            SyncWorker.DestinationFileHandler.Destination = destinationPath;
            SyncWorker.SourceFileHandler.Source = sourcePath;

            FindDifferences(true);
        }
    }

    /// <summary>
    /// Same flow as the configuration syncher, for elements_direct/apps.
    /// </summary>
    class GTCedAppsFolderSyncher<Sh, Th> : GTAbstractCedSyncher<Sh, Th> where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
    {
        private readonly string FolderToWatch = Path.Combine("elements_direct", "apps");
        public GTCedAppsFolderSyncher() : base("Ced Apps Folder Syncher", GTAppStates.SystemSyncRunning)
        {
        }

        protected override void CheckFilesToCopy()
        {
            if (!GTFileUtil.DirectoryExists(Path.Combine(SyncWorker.SourceFileHandler.Source, FolderToWatch)))
                return;

            string sourcePath = Path.Combine(SyncWorker.SourceFileHandler.Source, FolderToWatch);
            string destinationPath = Path.Combine(SyncWorker.DestinationFileHandler.Destination, FolderToWatch);

            SearchExplicitFolderRecursive(sourcePath, destinationPath);
            SyncWorker.DestinationFileHandler.Destination = destinationPath;
            SyncWorker.SourceFileHandler.Source = sourcePath;

            FindDifferences(true);
        }
    }

    /// <summary>
    /// Same flow again, for elements_direct/data.
    /// </summary>
    class GTCedDataFolderSyncher<Sh, Th> : GTAbstractCedSyncher<Sh, Th> where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
    {
        private readonly string FolderToWatch = Path.Combine("elements_direct", "data");
        public GTCedDataFolderSyncher() : base("Ced Data Folder Syncher", GTAppStates.SystemSyncRunning)
        {
        }

        protected override void CheckFilesToCopy()
        {
            if (!GTFileUtil.DirectoryExists(Path.Combine(SyncWorker.SourceFileHandler.Source, FolderToWatch)))
                return;

            string sourcePath = Path.Combine(SyncWorker.SourceFileHandler.Source, FolderToWatch);
            string destinationPath = Path.Combine(SyncWorker.DestinationFileHandler.Destination, FolderToWatch);

            SearchExplicitFolderRecursive(sourcePath, destinationPath);
            SyncWorker.DestinationFileHandler.Destination = destinationPath;
            SyncWorker.SourceFileHandler.Source = sourcePath;

            FindDifferences(true);
        }
    }
}
