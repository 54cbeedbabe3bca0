/*
 * Runs a SolidWorks project start as a fixed pipeline of one process task plus a queue of four
 * configuration tasks: cleanup, default config, registry appender and language. All of them
 * receive the same lifecycle calls. Validation runs the process first and then the tasks, on the
 * UI dispatcher. Before-start can force a project synchronization and wait for it, then runs the
 * process ahead of the tasks. Start and after-start run the tasks ahead of the process. The queue
 * is only enumerated, never dequeued, so the same task instances serve every phase of every start.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using App_SolidWorks.DApp.SolidWorks.ConfigTasks.impl;
using App_SolidWorks.DApp.SolidWorks.Enums;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.SolidWorks.ConfigTasks;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.SolidWorks;
using GARDENOR.Shared.DApp.SolidWorks.UI;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Util;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.Util;

namespace GARDENOR.Core.DApp.SolidWorks
{
    public class GTSolidWorksApp : GTAbstractDApp<
        GTSolidWorksApp,
        GTGenericSolidWorksAppDefinition,
        GTSolidWorksProcess,
        IGTSwxProject,
        IGTSwxSystemEnvs,
        GTSolidWorksViewModelHandler,
        GTSolidWorksLicenseContext
    >
    { 
        public JalleMexOptionsInfo AddInInfoModel { get; }
        public string LicServers { get; set; }
        public string WorkingDir { get; internal set; }

        private readonly GTSolidWorksDefaultConfigTask _defaultConfigTask;
        private readonly Queue<GTGenericSolidWorksTask> _workingLogic;
        public GTSolidWorksApp(GTGenericSolidWorksAppDefinition appDefinition) : base(appDefinition)
        {
            ViewModelHandler = new GTSolidWorksViewModelHandler();
            // The add-in info model is built before the null check, so it exists even when no
            // definition is given.
            AddInInfoModel = new JalleMexOptionsInfo(new JalleMexOptionsCustomizationContext(),null,null,ViewModelHandler.AddOnNames);
            // With a null definition the base class skips process setup, and the task queue and
            // default-config task stay null. Such an instance only offers the view model handler
            // and AddInInfoModel.
            if (appDefinition == null)
            {
                return; 
            }
            // Enqueue order is the run order in every phase that iterates the queue.
            _workingLogic = new Queue<GTGenericSolidWorksTask>();
            _defaultConfigTask = new GTSolidWorksDefaultConfigTask();
            _workingLogic.Enqueue(new GTSolidWorksCleanUpTask());
            _workingLogic.Enqueue(_defaultConfigTask);

            _workingLogic.Enqueue(new GTSolidWorksRegAppenderTask());
            _workingLogic.Enqueue(new GTSolidWorksLangTask());
        }
        public string GetDefaultConfig(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            return _defaultConfigTask.GetDefaultConfig(prj, app);
        }
        public override string GetExecutionDir()
        {
            return AppDefinition.GetExecutionDir();
        }
        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }
        /// <summary>
        /// ApplyLangValues runs on every call before a list is picked. Yes returns the installed
        /// languages, and any other value returns all of them.
        /// </summary>
        public List<GTSolidWorksLang> GetLangsToShow(GTYesNo filterLang)
        {
            AppDefinition.Strategy.ApplyLangValues();
            return filterLang == GTYesNo.Yes ? AppDefinition.GetInstalledLang() : AppDefinition.GetAllLang();
        }
        /// <summary>
        /// Extracts the embedded lmutil into the temp folder each call, overwriting any old copy;
        /// returns an empty string if the file is not there afterwards or the extraction throws
        /// (a copy that can't be written, a signer certificate that can't be read).
        /// </summary>
        public string GetLmUtilExe()
        {
            string lmUtilPath = Path.Combine(GTAppUtil.GetTempFolder(), "lmutil.exe");
            try
            {
                GTResourceExtractor.Extract(GARDENOR.Properties.Resources.lmutil,GTAppUtil.GetTempFolder(),"lmutil.exe", true);
                return File.Exists((lmUtilPath)) ? lmUtilPath : string.Empty;
            }
            catch (System.Exception e)
            {
                Logger.Warn("lmutil can not be used: {0}", e.Message);
                return string.Empty;
            }
        }
        public bool LoadDefaultConfig(IGTBasicProject<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksLicenseContext> prj, GTSolidWorksApp app)
        {
            return _defaultConfigTask.LoadDefaultConfig(prj,app);
        }

        public override void OnAfterStart(IJalleMex<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext> prj)
        {
            // After-start notifies the tasks first and the process last.
            foreach (var task in _workingLogic)
            {
                task.OnAfterDo(prj, this);
            }
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext> prj)
        {
            // A pre-start sync happens only when sync is enabled or alerting and the project sets
            // SyncBeforeProjectStart to 1. Otherwise the before-start steps run at once.
            if ((GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled)|| GTGlobals.AppStatus.Contains(GTAppStates.Syncalert) ) && prj.Prj.SyncBeforeProjectStart == 1)
            {
                prj.SendProgressDetail("Starting project synchronization");
                // In this branch nothing else runs here. The before-start work continues in the
                // callback, which passes its bool into SyncBeforeStart.
                GTMessenger.Send(new GTAddAppStatus(GTAppStates.ProjectSyncerOnly,(bool ret)=> SyncBeforeStart(prj,ret)));
            }
            else
            {
                DoBeforeStart(prj);
            }
        }

        public override void OnStart(IJalleMex<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext> prj)
        {
            // Snapshots that SyncBeforeStart took of the option lists are emptied at each start,
            // before any task runs.
            prj.Model.SelectableConfigProsBeforeSync.Clear();
            prj.Model.SelectableChooseKeysBeforeSync.Clear();

            foreach (var task in _workingLogic)
            {
                task.OnDo(prj, this);
            }
            Process.OnDo(prj, this);
        }
        public override void OnValidate(IJalleMex<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext> prj)
        {
            // The work is handed to the UI dispatcher, so this method can return before the
            // validation below has run.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ClearViewModels();
                prj.ProjectChooseKeys?.Clear();
                try
                {
                    // The process validates first, setting up the environment and throwing ERR-5
                    // on failure. A validation exception stops the remaining tasks.
                    Process.OnValidate(prj,this);
                    foreach (var task in _workingLogic)
                    {
                        task.OnValidate(prj, this);
                    }
                }
                catch (GTValidationException ex)
                {
                    ErrorObject = ex.ErrorObject;
                    prj.ErrorObject = ex.ErrorObject;
                    JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.SolidWorks,ex.ErrorObject.Error);
                }
                catch { }
            });
        }


        private void DoBeforeStart(IJalleMex<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext> prj)
        {
            // The language picked in the view model is copied into the project before the process
            // and the tasks see it.
            prj.Prj.Lang = prj.Model.AppViewModel.Lang;
            Process.OnBeforeDo(prj, this);
            foreach (var task in _workingLogic)
            {
                task.OnBeforeDo(prj, this);
            }
        }

        private void SyncBeforeStart(IJalleMex<IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext> prj, bool ret)
        {
            // The sync goes ahead when the callback reports true or SolidWorks is already marked
            // as found. Either way DoBeforeStart runs in the end.
            if (ret || GTGlobals.AppStatus.Contains(GTAppStates.SolidWorksFound))
            {
                Logger.Info("Start sync project before start");
                GTMessenger.Send<GTForceSynchronizationMessage>();
                // One budget of 10000 ticks of 10 ms, about 100 seconds, covers both waits. The
                // first loop waits for sync to start running, or stops if sync is disabled. The
                // second waits for it to stop. Ticks spent in the first loop are gone for the
                // second.
                var i = 10000;
                while (!GTGlobals.AppStatus.Contains(GTAppStates.SyncRunning) && GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled) && i > 0)
                {
                    System.Threading.Thread.Sleep(10);
                    i--;
                }

                while (GTGlobals.AppStatus.Contains(GTAppStates.SyncRunning) && i > 0)
                {
                    System.Threading.Thread.Sleep(10);
                    i--;
                }

                // The option lists are copied after the sync as before-sync snapshots, and OnStart
                // clears them again.
                prj.Model.SelectableConfigProsBeforeSync = new ObservableCollection<JalleMexOptionsInfo>(prj.Model.SelectableConfigProsAll);
                prj.Model.SelectableChooseKeysBeforeSync = new ObservableCollection<JalleMexOptionsInfo>(prj.Model.SelectableChooseKeys);

                // OnValidate only queues its work on the UI thread. The fixed three-second pause
                // comes after it and before DoBeforeStart runs.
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
