/*
 * Serves as the base for folder synchronisers that run in three phases, each of which signals the
 * shared CountdownEvent when it ends. DoCheckRequirements creates the GTSyncWorker and decides
 * Disabled, DoPrepareWork lets the subclass select files through CheckFilesToCopy, and DoWork
 * copies them. DoCheckRequirements must run first because the later phases use SyncWorker. The
 * search and GetFiles helpers forward to the worker together with this syncer's name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using GARDENOR.Shared;
using Shared;
using Shared.AppStatus;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using NLog;

namespace GARDENOR.Sync
{
	/// <summary>
	/// Basic class for the synchronisation functionality.
	/// </summary>
	public abstract class GTGenericFileSyncher<Sh, Th> : GTAbstractFileSyncer where Sh : IGTSyncFileReadHandler where Th : IGTSyncFileWriteHandler
	{
		#region fields

		private readonly GTAppStates _syncRunningFlag;
	    private CountdownEvent _doneEvent;

		#endregion

		#region fields and properties

		protected GTSyncWorker<Sh, Th> SyncWorker;
		protected readonly Logger Logger = LogManager.GetCurrentClassLogger();

		#endregion

		#region constructor

		protected GTGenericFileSyncher( string name, GTAppStates syncRunningFlag = GTAppStates.SystemSyncRunning ) : base(name)
		{
			_syncRunningFlag = syncRunningFlag;
		}

	    #endregion

		#region methods

		protected virtual void CheckRequirements()
		{
			// Admin sessions sync only when a manual sync was requested.
			Disabled = GTGlobals.AppStatus.Contains( GTAppStates.Admin ) && !GTGlobals.AppStatus.Contains( GTAppStates.ManualSync );
		}

		protected abstract void CheckFilesToCopy();

		protected virtual void FindDifferences(bool rootFolderIncluded=false, bool checkForNoSubDirs=false)
		{
			SyncWorker.GetFiles(rootFolderIncluded,checkForNoSubDirs);
			SyncWorker.GetDifferences();
		}

		protected void GetFiles(bool rootFolderIncluded=false, bool checkForNoSubDirs=false)
		{
			SyncWorker.GetFiles(rootFolderIncluded,checkForNoSubDirs);
		}

		protected void SearchExplicitFolder(string serverSoftwarePath, string clientSoftwarePath)
		{
			SyncWorker.SearchExplicitFolder(Name, serverSoftwarePath, clientSoftwarePath);
		}

		protected void SearchExplicitFolderRecursive(string pathInCadDepot, string pathInCadPool)
		{
			SyncWorker.SearchExplicitFolderRecursive(Name ,pathInCadDepot , pathInCadPool );
		}

		protected void SearchFoldersRecursiveWithExcludeList(List<string> excludedDirectories, bool unknownFolder=true)
		{
			SyncWorker.SearchFoldersRecursiveWithExcludeList(excludedDirectories, unknownFolder);
		}

		protected void SearchGivenFolders(IEnumerable<string> list, List<string> excludeList = null)
		{
			SyncWorker.SearchGivenFolders(list , excludeList);
		}
		/// <summary>
		/// Executes the worker's function.
		/// </summary>
		public override void DoCheckRequirements(string source, string destination, GTFileSyncer syncher, CountdownEvent doneEvent)
		{
			try
			{
				Syncher = syncher;
				SyncWorker = new GTSyncWorker<Sh, Th>(Name, Stop, Syncher, source, destination);
				_doneEvent = doneEvent;
				Logger.Debug("Starting Check requirements Task Syncer for {0}", Name);

				// A lock file turns the syncer off, but the base CheckRequirements then overwrites
				// Disabled with its own rule.
				Disabled = SyncWorker.CheckForLockFile();

				CheckRequirements();

			}
			finally
			{
				Logger.Debug("Finished Check requirements Task on Syncer for {0}", Name);
				FinishedTask();
			}
		}

		/// <summary>
		/// Executes the worker's function.
		/// </summary>
		public override void DoPrepareWork(CountdownEvent doneEvent)
		{
			_doneEvent = doneEvent;
			// The OR keeps a disable set in the requirements phase while still picking up a lock
			// file created since then.
			Disabled |= SyncWorker.CheckForLockFile();

			Logger.Info("Syncher {0} turned {1}.", Name, Disabled ? "off" : "on");

			try
			{
				// During an initial sync that needs a restart, only syncers that implement
				// IGTFileSyncher continue. The others end here and still signal through finally.
				if( GTGlobals.AppStatus.Contains( GTAppStates.NeedsRestart )				 && 
						GTGlobals.AppStatus.Contains( GTAppStates.InitSync )                     && 
						!GetType().GetInterfaces().Contains( typeof( IGTFileSyncher ) )  )
														return;


				if( Disabled )
				{
					Logger.Debug( "Disable Compare Task Syncer for {0}" , Name );
					return;
				}

				Logger.Debug( "Starting Compare Task Syncer for {0}" , Name );

				CheckFilesToCopy();
			}
			catch (Exception exp)
			{
			    // Stop aborts the thread, so an abort here is logged as info rather than as an
			    // error.
			    if (exp is ThreadAbortException) Logger.Info("Synchronization {0} aborted, no folders to handle on server", Name);
			else Logger.Error(exp);
			}
			finally
			{
				Logger.Debug("Finished Compare Task on Syncer for {0}", Name);
			    FinishedTask();
			}
		}


		/// <summary>
		/// Executes the worker's function.
		/// </summary>
		[SuppressMessage( "ReSharper" , "ExceptionNotDocumentedOptional" )]
		public override void DoWork(CountdownEvent doneEvent)
		{
			try
			{
				_doneEvent = doneEvent;
				// In this phase, Disabled is recomputed from the lock file alone.
				Disabled = SyncWorker.CheckForLockFile();

				if (Disabled) return;

				SyncWorker.DoWork(_syncRunningFlag, Stop, AlwaysUseCheckSum);
			}
			catch( Exception exp )
			{
				Logger.Error( exp );
				GTMessenger.Send( new GTRemoveAppStatus( _syncRunningFlag ) );
			}
			finally
			{
				Logger.Debug("Finished Sync Task on Syncer for {0}", Name);
				// The running flag is also removed in finally, so it is cleared on every exit, and
				// twice after a failure.
				GTMessenger.Send( new GTRemoveAppStatus( _syncRunningFlag ) );
				FinishedTask();
			}
		}

		/// <summary>
		/// Serves as the worker's stop callback. It clears the running flag, signals the event and
		/// interrupts and aborts the current thread, ignoring any exception. The phase's finally
		/// then signals again through FinishedTask.
		/// </summary>
		public override void Stop()
		{
			GTMessenger.Send( new GTRemoveAppStatus( _syncRunningFlag ) );
			try
			{
				_doneEvent.Signal();

				Thread.CurrentThread.Interrupt();
				Thread.CurrentThread.Abort();
			}
			catch
			{
				// ignore
			}
		}

	    #endregion

	    /// <summary>
	    /// A failure to signal, such as a second signal after Stop, is logged at debug level
	    /// instead of escaping the phase.
	    /// </summary>
	    private void FinishedTask()
		{
			try
			{
				_doneEvent.Signal();
			}
			catch (Exception e)
			{
				Logger.Debug(e);
			}
		}
	}
}
