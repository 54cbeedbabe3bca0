/*
 * Wraps a Creo application so that a fixed, ordered queue of configuration tasks runs around each
 * project start. The constructor fills the queue. OnValidate, OnBeforeStart, OnStart and
 * OnAfterStart each walk that queue and also call the base class's Process object: Process goes
 * before the tasks when validating and before starting, and after them on start and after start.
 * Several tasks are also kept in fields, so the config lines they gather can be read back through
 * GetConfigFiles and GetConfigVal. UserAbort, set from outside, stops the remaining start work.
 * The static ResolveElrotraEnvSetting expands %NAME% placeholders from the OS environment plus a
 * table built from the project.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Api.Enums.ELROTRA;
using Database.Model.System;
using GARDENOR.Core.DApp.Creo.ConfigTasks;
using GARDENOR.Shared.Const.Translate;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Logging;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.Util;
using Database.Model.Templates.System;
using File = System.IO.File;
using Directory = System.IO.Directory;
using Path = System.IO.Path;

namespace GARDENOR.Core.DApp.Creo
{
	using AppType = GTCreoApp;

	public class GTCreoApp : GTAbstractDApp<AppType, GTGenericCreoAppDefinition, GTCreoProcessTask, GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext>
	{
		#region Variables

		private readonly GTConfigValTask _configValTask;
		private readonly GTCreoConfigAppenderTask _creoConfigAppenderTask;
		private readonly GTCreoConfigSupAppenderTask _creoConfigSupAppenderTask;
		private readonly GTCreoDynamicUiTask _creoDynamicUiTask;
		private readonly GTCreoConfigUiHandlerTask _creoConfigUiHandlerTask;
		/// <summary>
		/// Used only for ordered iteration and never dequeued here, so the Enqueue order in the
		/// constructor is the order in which every lifecycle phase visits the tasks.
		/// </summary>
		private readonly Queue<GTGenericCreoTask> _workingLogic;

		#endregion Variables

		#region Properties

		public List<string> BaseLics { get; set; }

		public string WorkingDir { get; internal set; }

		/// <summary>
		/// Keyed by options object; AddFeatures overwrites the entry per key and OnValidate clears
		/// the whole map.
		/// </summary>
		public Dictionary<JalleMexOptionsInfo, string> CproFeatures { get; set; }

		public List<string> FeatureLics { get; set; }

		public List<string> Features { get; set; }

		public string LicServers { get; set; }

		public JalleMexOptionsInfo TkInfoModel { get; }
		/// <summary>
		/// Read by OnStart before each task, so setting it during a task skips every later task and
		/// Process.OnDo.
		/// </summary>
		public bool UserAbort { get; set; }

		public string UserUiDest { get; set; }

		#endregion Properties

		#region Constructors and Destructors

		public GTCreoApp(GTGenericCreoAppDefinition appDefinition) : base(appDefinition)
		{
			ViewModelHandler = new GTCreoViewModelHandler();
			TkInfoModel = new JalleMexOptionsInfo(new GARDENOR.Shared.DApp.Creo.JalleMexOptionsCustomizationContext(), null, null,
			                                       ViewModelHandler.AddOnNames);
			CproFeatures = new Dictionary<JalleMexOptionsInfo, string>();

			// With a null definition the queue and the task fields stay null, so only the members
			// set above are initialised.
			if (appDefinition == null)
				return;

			_workingLogic = new Queue<GTGenericCreoTask>();

			// The first task enqueued is also the one OnValidate runs on its own before
			// Process.OnValidate.
			_workingLogic.Enqueue(new GTCreoFileHandlerTask());
			_workingLogic.Enqueue(new GTWindchillTask());

			_creoConfigAppenderTask = new GTCreoConfigAppenderTask();
			_workingLogic.Enqueue(_creoConfigAppenderTask);

			_creoConfigSupAppenderTask = new GTCreoConfigSupAppenderTask();
			_workingLogic.Enqueue(_creoConfigSupAppenderTask);

			_workingLogic.Enqueue(new GTPsfFileHandlerTask());

			_configValTask = new GTConfigValTask();
			_workingLogic.Enqueue(_configValTask);
			
			_creoConfigUiHandlerTask = new GTCreoConfigUiHandlerTask();
			_workingLogic.Enqueue(_creoConfigUiHandlerTask);

			_creoDynamicUiTask = new GTCreoDynamicUiTask();
			_workingLogic.Enqueue(_creoDynamicUiTask);
		
			_workingLogic.Enqueue(new GTFreeDebugMode());
		}

		#endregion Constructors and Destructors

		#region Methods

		public void AddFeatures(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj, string features,
		                        JalleMexOptionsInfo cpro)
		{
			// A second call for the same options object replaces its features string, and license
			// settings are re-evaluated on every call.
			CproFeatures[cpro] = features;

			EvaluateLicenseSettings();
		}

		public void EvaluateLicenseSettings()
		{
			Process.EvaluateLicenseSettings(this);
		}

		public List<List<string>> GetConfigFiles(GTCreoConfigType t, GTCreoProject prj)
		{
			// Only DynamicUi uses the project argument; an unknown type yields an empty list.
			switch (t)
			{
				case GTCreoConfigType.Sup:
					return _creoConfigSupAppenderTask.GetConfigs();
				case GTCreoConfigType.Pro:
					return _creoConfigAppenderTask.GetConfigs();
				case GTCreoConfigType.Ui:
					return _creoConfigUiHandlerTask.GetConfigs();
				case GTCreoConfigType.DynamicUi:
				{
					return _creoDynamicUiTask.GetConfigs(prj);
				}
				default:
					return new List<List<string>>(0);
			}
		}

		public string GetConfigVal(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj)
		{
			return _configValTask.GetConfigVal(prj);
		}

		public StringDictionary GetEnvSettings()
		{
			return Process.GetEnvSettings();
		}

		public override string GetExecutionDir()
		{
			return AppDefinition.GetExecutionDir();
		}

		public override string GetExecutionFile()
		{
			return AppDefinition.GetExecFile();
		}

		public List<GTCreoLangId> GetLangsToShow(GTYesNo filterLang)
		{
			// The strategy's language values are applied before either list is read; Yes returns
			// installed languages only, any other value returns all.
			AppDefinition.Strategy.ApplyLangValues();
			return filterLang == GTYesNo.Yes ? AppDefinition.GetInstalledLang() : AppDefinition.GetAllLang();
		}

		public string GetLicResFile()
		{
			return AppDefinition.LicResFile();
		}

		public string GetLicServerFromPsf()
		{
			return Process.GetLicServerFromPsf();
		}

		public void GetPreStartBatches(string projectDir, bool searchmode, string prefix, string applicationFolder,
			out IEnumerable<string> standardStartFiles, out List<string> unitStartFiles, out IEnumerable<string> userStartFiles, out IEnumerable<string> projectStartFiles)
		{
			Process.SearchBatchesFiles(projectDir, searchmode, prefix, applicationFolder, out standardStartFiles, out unitStartFiles, out userStartFiles, out projectStartFiles);
		}

		public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext> prj)
		{
			foreach (GTGenericCreoTask task in _workingLogic)
				task.OnAfterDo(prj, this);

			Process.OnAfterDo(prj, this);
		}

		public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext> prj)
		{
			// Synchronisation runs first only when sync is enabled or alerting and the project
			// opted in; in that case DoBeforeStart is reached through the SyncBeforeStart callback
			// instead of directly.
			if ((GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled) ||
				 GTGlobals.AppStatus.Contains(GTAppStates.Syncalert)) &&
				prj.Prj.SyncBeforeProjectStart == GTYesNo.Yes)
			{
				prj.SendProgressDetail("Starting project synchronization");
				GTMessenger.Send(new GTAddAppStatus(GTAppStates.ProjectSyncerOnly, ret => SyncBeforeStart(prj, ret)));
			}
			else
			{
				DoBeforeStart(prj);
			}
		}
		
		public override void OnStart(IJalleMex<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext> prj)
		{
			// Clearing these here discards the snapshots SyncBeforeStart took, once the start
			// itself begins.
			prj.Model.SelectableConfigProsBeforeSync.Clear();
			prj.Model.SelectableChooseKeysBeforeSync.Clear();

			foreach (GTGenericCreoTask task in _workingLogic)
				if (!UserAbort)
					task.OnDo(prj, this);

			if (!UserAbort)
				Process.OnDo(prj, this);

			// The abort message is sent once, after the loop, however many tasks were skipped.
			if (UserAbort)
				GTMessenger.Send(new GTAskUserMessage("Start_Aborted_ByUser", "Creo_start_aborted"));
		}

		public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext> prj)
		{
			// Nothing is revalidated while earlier errors are still present.
			if (HasErrors())
				return;

			// The validation body is passed as a delegate to GTDispatcherHelper rather than run
			// inline.
			GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
													{
														ClearViewModels();

														CproFeatures.Clear();
														prj.ProjectChooseKeys.Clear();

														try
														{
															CheckDirectories(prj);
															
															try
															{
																// The first task is validated alone with every
																// exception swallowed, so its failure cannot keep
																// Process.OnValidate from running; the loop below
																// validates it again, and then a
																// GTValidationException does count.
																_workingLogic.First().OnValidate(prj, this);
															}
															catch
															{
															}

															Process.OnValidate(prj, this); // Besser vor dem nächsten foreach schleifen dann werden die basics zu erst abgeprüft dann die Addons

															// The first GTValidationException leaves the loop,
															// so later tasks are not validated in that pass.
															foreach (GTGenericCreoTask task in _workingLogic)
															{
																task.OnValidate(prj, this);
															}
														}
														catch (GTValidationException processTaskException)
														{
															// The error is stored on both the app and the
															// project and logged under the project id.
															ErrorObject = processTaskException.ErrorObject;
															
															prj.ErrorObject = processTaskException.ErrorObject;

															JalleMexLogger.GetInstance().AddMessage(prj.Prj.IntProjectId, JalleMexType.Creo, processTaskException.ErrorObject.Error);
														}
													});
		}

		public static string ResolveElrotraEnvSetting(string settingToResolve, IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj)
		{
			// Empty input returns an empty string before any lookup table is built.
			if (settingToResolve.IsEmpty())
				return string.Empty;

			var tr = new GTEnvTranslator();

			// resolve env vars
			char[] trimChars = {'%'};
			// OS variables are expanded first, so the table below only sees placeholders the OS
			// left in place.
			string tmp = Environment.ExpandEnvironmentVariables(settingToResolve);
			int iPrevPosEnd = -1;

			var dict = new Dictionary<string, string>();

			// standard env vars
			string rootDir = GTGenericProcessTask<AppType, GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext>.DecideRootDir(prj.SysEnv.StandardSystemEnvs.SyncDestination.ResolveSetting());
			dict.Add("GARDENOR_MC", prj.SysEnv.Mc);
			// The project's own data value is preferred over the system one; both the plain and
			// the translated GARDENOR_DATA placeholders inside it are then replaced by the root
			// dir.
			dict.Add("GARDENOR_DATA", Path.Combine(GTAppUtil.GetDataFolder("parametric"), prj.Prj.TxtElrotraData ?? prj.SysEnv.Data));
			dict["GARDENOR_DATA"] = dict["GARDENOR_DATA"]?.Replace("%GARDENOR_DATA%", rootDir);
			dict["GARDENOR_DATA"] = dict["GARDENOR_DATA"]?.Replace("%" + tr["GARDENOR_DATA"] + "%", rootDir);
			dict.Add("GARDENOR_DATA_ESCAPED", dict["GARDENOR_DATA"]);
			dict.Add("GARDENOR_ROOT_DIR", rootDir);
			dict.Add("GARDENOR_CFG_LW", rootDir);
			dict.Add("GARDENOR_PROJECT_DIR", GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric"));
			dict.Add("GARDENOR_PROJECT_DIR_NAME", prj.Prj.TxtApplprojectdir);
			dict.Add("GTFC_ADMIN", prj.Prj.TbxAdmin == GTYesNo.Yes ? "1" : "0");

			// loop detection counter
			int counter = 0;
			// After a known name is replaced, iPrevPosEnd is reset to -1 so the scan restarts at
			// the string start, because the replacement may carry new placeholders. Example:
			// "%GARDENOR_ROOT_DIR%\x" with root "C:\r" becomes "C:\r\x", and the next pass finds
			// no '%' and ends.
			while (iPrevPosEnd + 1 <= tmp.Length && tmp.IndexOf("%", iPrevPosEnd + 1, StringComparison.Ordinal) > -1)
			{
				// Caps the work at 21 substitutions per call.
				if (counter > 20)
				{
					break;
				}

				counter++;
				int posBegin = tmp.IndexOf("%", iPrevPosEnd + 1, StringComparison.Ordinal);
				// If there is no closing '%', this is -1 and the rest of the string is left as it
				// is.
				iPrevPosEnd = tmp.IndexOf("%", posBegin + 1, StringComparison.Ordinal);
				if (iPrevPosEnd < 0)
					break;

				string env = tmp.Substring(posBegin, iPrevPosEnd - posBegin + 1);
				// Outer whitespace and the surrounding '%' characters are stripped to get the
				// lookup name.
				string name = env.Trim().Trim(trimChars);
				string resolved = env;

				if (dict.ContainsKey(name))
				{
					resolved = dict[name];
					iPrevPosEnd = -1;
				}

				// check if the var is old gardenor style
				string newName = tr.GetNewName(name);
				if (dict.ContainsKey(newName))
				{
					resolved = dict[newName];
					iPrevPosEnd = -1;
				}

				// debug loop
				if (resolved.ToLower().Contains(env.ToLower()))
				{
					break;
				}

				// Replace swaps every occurrence of the placeholder, not only the one found.
				tmp = tmp.Replace(env, resolved);
			}

			return tmp;
		}

		public void SetEnvSetting(string key, string value)
		{
			// A repeated key overwrites the earlier value.
			AdditionalEnv[key] = value;
		}

		#endregion Methods

		internal bool DeletePsfKeys()
		{
			try
			{
				// Contains matches the excluded names anywhere in the full path, not only the file
				// name.
				IEnumerable<string> files = from x in Directory.GetFiles(AppDefinition.GetExecutionDir()) where x.EndsWith(".psf") && !x.Contains("gardenor.psf") && !x.Contains("cocreatesim.psf") select x;

				foreach (var f in files)
				{
					try
					{
						File.Delete(f);
						// The .bat file sharing the .psf file's base name is deleted alongside it.
						File.Delete(f.Replace(".psf", ".bat"));
					}
					catch (Exception exc)
					{
						// A failure on one file is logged and the loop moves on; only failing to
						// list the folder returns false.
						Logger.Debug(exc);
						// ignore
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Debug(exc);
				return false;
			}

			return true;
		}

		private void CheckDirectories(IGTBasicProject<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoLicenseContext> prj)
		{
			// A missing project folder only produces a warning (when warnings are shown) and a log
			// entry; validation then continues.
			if (GTFileUtil.DirectoryExists(GTAppUtil.GetProjectFolder(prj.Prj.TxtApplprojectdir, "parametric")))
				return;

			if (prj.SysEnv.StandardSystemEnvs.DisplayWarnings == GTYesNo.Yes)
				ErrorObject = new GTErrorObject("Err-0", "Project folder not found", GTErrorObject.GTSeverity.Warning);

			JalleMexLogger.GetInstance().AddMessage(prj.Prj.IntProjectId, JalleMexType.Creo, "Project folder not found");
		}

		private void DoBeforeStart(IJalleMex<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext> prj)
		{
			// The language is stored as the enum's integer value in text form before Process and
			// the tasks read the project.
			prj.Prj.TxtLangId = ((int) prj.Model.AppViewModel.Lang).ToString();

			Process.OnBeforeDo(prj, this);

			foreach (GTGenericCreoTask task in _workingLogic)
				task.OnBeforeDo(prj, this);
		}

		private void SyncBeforeStart(IJalleMex<GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext> prj, bool ret)
		{
			// ret comes from the status-message callback; when it is false and XtopFound is
			// absent, the start goes ahead without synchronising.
			if (ret || GTGlobals.AppStatus.Contains(GTAppStates.XtopFound))
			{
				Logger.Info("Start sync project before start");
				Logger.Debug("SyncBeforePrjStart: project value = {0}", prj.Prj.SyncBeforeProjectStart);
				Logger.Debug("SyncBeforePrjStart: global value = {0}", prj.SysEnv.SyncBeforeProjectStart);

				GTMessenger.Send<GTForceSynchronizationMessage>();

				// Both waits share one budget of 10000 × 10 ms, about 100 s. The first waits for
				// the sync to begin, the second for it to finish.
				int maxWaitCount = 10000;
				while (GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled) && !GTGlobals.AppStatus.Contains(GTAppStates.SyncRunning) && maxWaitCount > 0)
				{
					System.Threading.Thread.Sleep(10);
					maxWaitCount--;
				}
				while (GTGlobals.AppStatus.Contains(GTAppStates.SyncRunning) && maxWaitCount > 0)
				{
					System.Threading.Thread.Sleep(10);
					maxWaitCount--;
				}

				// Selections are snapshotted after the sync, and the project is revalidated
				// against the synchronised data.
				prj.Model.SelectableConfigProsBeforeSync = new System.Collections.ObjectModel.ObservableCollection<JalleMexOptionsInfo>(prj.Model.SelectableConfigProsAll);
				prj.Model.SelectableChooseKeysBeforeSync = new System.Collections.ObjectModel.ObservableCollection<JalleMexOptionsInfo>(prj.Model.SelectableChooseKeys);
				OnValidate(prj);

				System.Threading.Thread.Sleep(3000);

				DoBeforeStart(prj);

				Logger.Info("Finished sync project before start");
			}
			else
			{
				DoBeforeStart(prj);
			}
		}	
	}
}
