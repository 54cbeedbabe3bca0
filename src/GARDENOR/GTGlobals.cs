/*
 * Holds process-wide state as static members: lazily created helpers, cached database lookups,
 * command-line settings read at startup and the file synchronization job. Init must run once at
 * startup, because it parses the command line into CmdArgs, which SyncLogfileName, InitLicManager
 * and the sender setup read later. Configure must start the mapper task before Mapper is first
 * read. Cached values such as the status list, the sync server list and the group names stay until
 * a Reset method or a replacement clears them. CheckAdvancedExtensions and WarnUserAdvExt route a
 * feature check through a user dialog and then refresh the status cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Auth;
using GARDENOR.Comm;
using GARDENOR.Core.DApp;
using GARDENOR.DApp.Inventor.UI.ViewModel;
using GARDENOR.License;
using GARDENOR.Shared.Config;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Lics;
using GARDENOR.Shared.Quartz;
using GARDENOR.Sync;
using MahApps.Metro.Controls.Dialogs;
using Shared;
using Shared.AppStatus;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Enums;
using Shared.DB.Model;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR
{
	public class GTGlobals : GTAbstractGlobals
	{
		private static readonly object Lock = new object();

		private static GTAppStatusHandler _appStatus;

		private static GTAppDefinitionBuilder _appDefBuilder;

		private static bool _isInit;

		private static List<GTSyncServerDto> _syncServer;

		private static GTUserCustomizations _userCustomization;

		private static GTLicenseManager _licenseManager;

		private static GTConfigDb _gardenorConfig;

		private static GTUserRights _userRights;

		private static GTSystemEnvHandler _standardSystemEnv = new GTSystemEnvHandler();

		private static List<GTGardenorStatus> _gardenorStati;

		private static GTBorrowedLicHolder _borrowedLicHolder;

		private static Task<IMapper> _mapperTask;

		private static IMapper _mapper;

		private static string _computerGroupName;

		private static string _userGroupName;

		private static IGTAuthProvider _authProviderHandler;

		public static List<GTActiveGroupItem> ActiveGroups
		{
			get;
			set;
		}

		public static GTAppDefinitionBuilder AppDefBuilder =>
			_appDefBuilder ?? (_appDefBuilder = new GTAppDefinitionBuilder());

		public static GTAppStatusHandler AppStatus => _appStatus ?? (_appStatus = new GTAppStatusHandler());

		public static IGTAuthProvider AuthProviderHandler
		{
			get
			{
				return _authProviderHandler;
			}
			set
			{
				// The save runs only when AuthChanged was set beforehand, and it runs while the
				// previous provider is still assigned; otherwise the provider is swapped without
				// saving.
				if (AuthChanged)
				{
					GTDataBase.GetInstance().SaveBeforeAuthChange();
				}

				_authProviderHandler = value;
			}
		}

		public static bool AuthChanged { get; set; } = false;

		public static GTUserMessageService UserMsgService { get; } = new GTUserMessageService();

		public static GTBorrowedLicHolder BorrowedLicHolder =>
			_borrowedLicHolder ?? (_borrowedLicHolder = new GTBorrowedLicHolder());

		public static string ComputerGroupName
		{
			get
			{
				string text = _computerGroupName;
				// Null means the group has not been looked up yet. A machine without a group is
				// cached as the empty string, so the database is asked only once per process.
				if (text == null)
				{
					GTComputerGroupEntity computerGroupForCurrentMachine =
						GTDataBase.GetInstance().GetComputerGroupForCurrentMachine();
					text = ((computerGroupForCurrentMachine is null)
						? null
						: computerGroupForCurrentMachine.TxtComputerGroupName.RemoveSpecialCharacters());
					if (text == null)
					{
						text = string.Empty;
					}

					_computerGroupName = text;
				}

				return text;
			}
		}

		public static string CurrentProjectCollection { get; set; }

		public static GTShadowCustomUserEntity CurrentUser { get; set; }

		public static string CurrentWindowsLang { get; internal set; }

		public static GTCustomAuthRequester CustomAuthRequester { get; set; }

		public static GTFileSyncerJob FileSyncerJob { get; set; }

		public static List<GTSyncServerDto> GetSyncServer =>
			_syncServer ?? (_syncServer = GTSyncServerUtil.GetCurrentSyncServerList());

		public static GTConfigDb GardenorConfig => _gardenorConfig ?? (_gardenorConfig = GTConfigDb.Instance);

		/// <summary>
		/// Cached after the first resolve. ResetGardenorStati forces a reload from the database on
		/// the next read.
		/// </summary>
		public static List<GTGardenorStatus> GardeNorStati => _gardenorStati ?? (_gardenorStati = ResolveGardenorAppStati());

		public static bool HasAdvExtLic { get; set; }

		public static bool HasMultiUnits { get; set; }

		public static bool LastUnitsRead { get; set; }

		public static GTLicenseManager LicenseManager => InitLicManager();

		/// <summary>
		/// Blocks on the task started by Configure until the mapping configuration is built, so
		/// Configure must have been called before this is first read.
		/// </summary>
		public static IMapper Mapper => _mapper ?? (_mapper = _mapperTask.Result);

		public static bool ShowConfigPath => true;

		public static GTCommMainSender StarterAppMainSender { get; private set; }

		public static GTCommReceiver StarterAppReceiver { get; private set; }

		public static string SyncLogfileName
		{
			get
			{
				// Same conf/starter switch as in Init, so the sync log sits beside the main log.
				// With the admin argument the name becomes "gardenor-conf-<system>-sync.log".
				string text = (CmdArgs.ContainsKey("gardenor:admin") ? "conf" : "starter");
				return "gardenor-" + text + "-" + GTAppUtil.GetAppSystem() + "-sync.log";
			}
		}

		public static GTSystemEnvHandler SystemEnvHandler => _standardSystemEnv;

		public static List<GTSyncServerDto> TestSyncServer { get; set; }

		public static GTUserCustomizations UserCustomization =>
			_userCustomization ?? (_userCustomization = new GTUserCustomizations());

		public static string UserGroupName
		{
			get
			{
				string text = _userGroupName;
				if (text == null)
				{
					GTUserGroupEntity userGroupForCurrentUser = GTDataBase.GetInstance().GetUserGroupForCurrentUser();
					text = ((userGroupForCurrentUser is null)
						? null
						: userGroupForCurrentUser.TxtUserGroupName.RemoveSpecialCharacters());
					if (text == null)
					{
						text = string.Empty;
					}

					_userGroupName = text;
				}

				return text;
			}
		}

		public static GTUserRights UserRights => _userRights ?? (_userRights = new GTUserRights());

		public static void CheckAdvancedExtensions(string title, string msg, Action<MessageDialogResult> action)
		{
			try
			{
				// A missing AdvancedExt status and any failure while reading the statuses both
				// lead to the dialog, which decides what the callback receives. Only a confirmed
				// status skips the dialog and reports Affirmative at once.
				if (!GardeNorStati.Contains(GTGardenorStatus.AdvancedExt))
				{
					WarnUserAdvExt(title, msg, action);
					return;
				}
			}
			catch
			{
				WarnUserAdvExt(title, msg, action);
				return;
			}

			action(MessageDialogResult.Affirmative);
		}

		public static void Configure()
		{
			_mapperTask = Task.Factory.StartNew(GTAutoMapperConfiguration.Configure);
		}

		public static void GardenorConfigInit()
		{
			_gardenorConfig = GTConfigDb.Instance;
		}

		public static bool Init(string lightThemeXml, string darkThemeXml)
		{
			// Later calls return immediately, so the theme, the command line and the log file name
			// are set only by the first call.
			if (_isInit)
			{
				return true;
			}

			try
			{
				// A theme setup failure is ignored and startup continues without a new switcher.
				ThemeManager = new global::Shared.Themes.GTThemeSwitcher(lightThemeXml, darkThemeXml);
			}
			catch
			{
			}

			CmdArgsField = new GTCmdArgHandler();
			CmdArgs.CreateCommandLineArgs(Environment.GetCommandLineArgs());
			ConfigImpl = new global::Shared.Config.GTConfig();
			string cmdArg = CmdArgs.GetCmdArg("gardenor:restartDelay");
			// The delay is in milliseconds: "2500" waits 2.5 seconds, while a value that int.Parse
			// rejects, such as "abc", falls back to a one-second wait.
			if (!cmdArg.IsEmpty())
			{
				try
				{
					Logger.Info("Delay start {0}", cmdArg);
					System.Threading.Thread.Sleep(int.Parse(cmdArg));
				}
				catch
				{
					System.Threading.Thread.Sleep(1000);
				}
			}

			try
			{
				StarterAppMainSender = new GTCommMainSender(CmdArgs.ContainsKey("gardenor:admin") ? "conf" : "starter");
			}
			catch (Exception argument)
			{
				Logger.Debug(argument);
			}

			string text = (CmdArgs.ContainsKey("gardenor:admin") ? "conf" : "starter");
			// Started with the admin argument this yields "gardenor-conf-<system>.log", otherwise
			// "gardenor-starter-<system>.log".
			LogfileName = "gardenor-" + text + "-" + GTAppUtil.GetAppSystem() + ".log";
			// These replace any instances the lazy getters created before Init, so later reads see
			// fresh ones.
			_appDefBuilder = new GTAppDefinitionBuilder();
			_appStatus = new GTAppStatusHandler();
			ActiveGroups = new List<GTActiveGroupItem>();
			_isInit = true;
			return true;
		}

		public static void ResetGardenorStati()
		{
			_gardenorStati = null;
		}

		public static void ResetSyncServer()
		{
			_syncServer = null;
		}

		public static void ResetSystemEnvs()
		{
			_standardSystemEnv = new GTSystemEnvHandler();
			// Reads the property after the field was replaced, so the settings are calculated on
			// the new handler.
			SystemEnvHandler.CalcEnvSettings();
		}

		public static void SetTestEnv(List<GTSyncServerDto> syncServer,
			Database.Model.Templates.System.IGTStandardSystemEnvs standardSystemEnvs)
		{
			// Overrides the cached list, so GetSyncServer returns this list until ResetSyncServer
			// clears it.
			_syncServer = syncServer;
			SystemEnvHandler.Put(typeof(Database.Model.Templates.System.IGTStandardSystemEnvs), standardSystemEnvs);
		}

		public static void StartMainReceiver()
		{
		}

		public static void StartSatelliteReceiver(string endpoint)
		{
		}

		public static void StartSynchronization()
		{
			// Uses the sync server list as currently cached, so ResetSyncServer must come before
			// this call for a changed server list to be picked up.
			FileSyncerJob = new GTFileSyncerJob(GetSyncServer,
				SystemEnvHandler.GetSysEnv<Database.Model.Templates.System.IGTStandardSystemEnvs>());
			Task task = GTQuartzScheduler.GetInstance().StartJobAsync(FileSyncerJob.Job, FileSyncerJob.Trigger, true);
			// Blocks until the scheduler has accepted the job; a failure there surfaces from Wait
			// as an AggregateException.
			task.Wait();
		}

		public static void StopSynchronization()
		{
			// Requires a prior StartSynchronization, because FileSyncerJob is null before that
			// call and again after this method.
			FileSyncerJob.Stop();
			FileSyncerJob = null;
		}

		public static bool UseUnits()
		{
			if (GardeNorStati.Contains(GTGardenorStatus.AdvancedExt) && GTAbstractGlobals.CurrentUnits.Count > 0)
			{
				// True only when advanced extensions are active, at least one unit exists and the
				// last unit has a config path. A null last entry or a null Unit yields null here,
				// hence false.
				return GTAbstractGlobals.CurrentUnits.Last()?.Unit?.TxtConfigPath != null;
			}

			return false;
		}

		internal static void StartService()
		{
			try
			{
				StarterAppReceiver = new GTCommReceiver();
			}
			catch
			{
			}
		}

		private static GTLicenseManager InitLicManager()
		{
			lock (Lock)
			{
				// The lock keeps concurrent first reads from building two managers. The debug flag
				// is on whenever the licDebug argument has a non-empty value.
				return _licenseManager ?? (_licenseManager = new GTLicenseManager(
					!CmdArgs.GetCmdArg("gardenor:licDebug").IsEmpty()));
			}
		}

		private static List<GTGardenorStatus> ResolveGardenorAppStati()
		{
			try
			{
				// A status counts as active only when its text value is empty and its integer
				// value is 1.
				return GTDataBase.GetInstance().GetAllGardenorStati()
					.Where((status) => status.TxtValue.IsEmpty() && status.IntValue == 1)
					.Select((status) => status.GardenorStatusType).ToList();
			}
			catch
			{
				// GardeNorStati caches this empty list, so after a database failure no status is
				// active until ResetGardenorStati is called.
				return new List<GTGardenorStatus>(0);
			}
		}

		private static void WarnUserAdvExt(string title, string msg, Action<MessageDialogResult> action)
		{
			// The dialog result arrives later through the messenger callback. On confirmation the
			// database is saved before the upgrade is attempted, and an upgrade failure is
			// swallowed so the callback still runs.
			GTMessenger.Send(new GTAskUserMessage(title, msg, MessageDialogStyle.AffirmativeAndNegative, delegate (MessageDialogResult ret)
			{
				if (ret == MessageDialogResult.Affirmative)
				{
					GTDataBase.GetInstance().SaveBeforeUpgrade();
					try
					{
						GTDataBase.GetInstance().MakeAdvancedExtensions();
					}
					catch
					{
					}
				}
				action(ret);
				// The cache is cleared only after the callback, so the callback itself still sees
				// the old statuses if it reads GardeNorStati.
				_gardenorStati = null;
				// Its return value is discarded, so the cache stays null and the next
				// GardeNorStati read queries the database again.
				ResolveGardenorAppStati();
				// Sent last, after the cache is cleared, so listeners that read GardeNorStati load
				// it again from the database.
				GTMessenger.Send<GTSubscriptionStatusChangedMessage>();
			}, GTAskUserMessage.OkCancelDialogSettings));
		}
	}
}
