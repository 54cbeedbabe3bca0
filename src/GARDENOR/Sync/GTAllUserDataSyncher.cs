/*
 * Mirrors the server's userdata/allusers folder into the same path under the local destination.
 * When the server folder is missing, the local copy is deleted instead.
 */
using System.IO;
using Shared;
using Shared.Util;

namespace GARDENOR.Sync
{
	/// <summary>
	/// Synchronize User data
	/// </summary>
	internal class GTAllUserDataSyncher<Sh, Th> : GTGenericFileSyncher<Sh, Th>, IGTFileSyncher where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
	{
		private const string FolderToWatch = "userdata";
		private const string Subfolder = "allusers";

		public GTAllUserDataSyncher() : base("AllUserdata Syncher")
		{
		}

		/// <summary>
		/// Executes the worker's function.
		/// </summary>
		protected override void CheckFilesToCopy()
		{
			var serverSoftwarePath = Path.Combine( SyncWorker.SourceFileHandler.Source , FolderToWatch , Subfolder );

			var localSoftwarePath = Path.Combine( SyncWorker.DestinationFileHandler.Destination , FolderToWatch , Subfolder );
			if( !serverSoftwarePath.DirectoryExists()	)
			{
				localSoftwarePath.DeleteFolder();
				return;
			}

			// The explicit folder search runs against the original roots. Only afterwards are
			// source and destination narrowed to the allusers folders for the root-inclusive
			// comparison.
			SearchExplicitFolderRecursive( serverSoftwarePath , localSoftwarePath );

			SyncWorker.DestinationFileHandler.Destination = localSoftwarePath;
			SyncWorker.SourceFileHandler.Source = serverSoftwarePath;
			FindDifferences( true );
		}
	}
}
