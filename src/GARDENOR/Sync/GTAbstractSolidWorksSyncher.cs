/*
 * SolidWorks file syncing. The abstract base disables itself unless an IGTSolidWorksDefinition is
 * registered or gardenor_forceSyncAll is given. The apps syncher copies solid_works/apps by
 * narrowing the shared SyncWorker roots to that subfolder before calling FindDifferences(true).
 */
using GARDENOR.Core;
using GARDENOR.Core.DApp.SolidWorks;
using Shared.Util;
using Shared;
using Shared.AppStatus;
using System.IO;

namespace GARDENOR.Sync
{
    public abstract class GTAbstractSolidWorksSyncher<Sh, Th> : GTGenericFileSyncher<Sh, Th>, IGTFileSyncher, IJalleMexSyncher
        where Sh : IGTSyncFileReadHandler
        where Th : IGTSyncFileWriteHandler
    {
        protected GTAbstractSolidWorksSyncher(string name, GTAppStates syncRunningFlag = GTAppStates.SystemSyncRunning) : base(name, syncRunningFlag)
        {
        }

        protected override void CheckRequirements()
        {
            base.CheckRequirements();
            // A disable from base.CheckRequirements stays in place, since && binds before ||.
            Disabled = Disabled || !GTAbstractGlobals.CmdArgs.ContainsKey("gardenor_forceSyncAll") && !GTAppDefinitionRegistry.GetRegistry().Contains(typeof(IGTSolidWorksDefinition));
        }
    }

    class GTSolidWorksAppsFolderSyncher<Sh, Th> : GTAbstractSolidWorksSyncher<Sh, Th> where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
    {
        private readonly string FolderToWatch = Path.Combine("solid_works", "apps");
        public GTSolidWorksAppsFolderSyncher() : base("SolidWorks Apps Folder Syncher", GTAppStates.SystemSyncRunning)
        {
        }

        protected override void CheckFilesToCopy()
        {
            // Without solid_works/apps under the source root, nothing is searched or compared.
            if (!GTFileUtil.DirectoryExists(Path.Combine(SyncWorker.SourceFileHandler.Source, FolderToWatch)))
                return;

            string sourcePath = Path.Combine(SyncWorker.SourceFileHandler.Source, FolderToWatch);
            string destinationPath = Path.Combine(SyncWorker.DestinationFileHandler.Destination, FolderToWatch);

            // The search gets paths built from the old roots, and only afterwards are the roots
            // replaced, so the order of these three lines matters.
            SearchExplicitFolderRecursive(sourcePath, destinationPath);
            SyncWorker.DestinationFileHandler.Destination = destinationPath;
            SyncWorker.SourceFileHandler.Source = sourcePath;

            FindDifferences(true);
        }
    }
}
