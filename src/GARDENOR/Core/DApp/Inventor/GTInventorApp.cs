/*
 * Drives one Inventor session through the validate, before-start, start and after-start phases. In
 * each phase it calls the process handler and every config task in queue order. Validation goes
 * through the UI dispatcher helper, clears both view model handlers and stores a validation error
 * on the app and the project. Before start can first trigger a project synchronization, wait for
 * it, validate again and only then prepare the start. Two handlers keep the options-file entries
 * and the UI-file entries apart.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System;
using GARDENOR.DApp.Inventor.ConfigTasks.impl;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.DApp.Inventor.UI;
using GARDENOR.Shared.DApp.ViewModel;
using GARDENOR.Shared.Logging;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Core.DApp.Inventor
{
    /// <summary>
    /// Session driver for one Inventor installation: runs the process task and a fixed queue of
    /// config tasks through the validate, before-start, start and after-start phases.
    /// </summary>
    public class GTInventorApp : GTAbstractDApp<
        GTInventorApp,
        GTGenericInventorAppDefinition,
        GTInventorProcess,
        IGTInvProject,
        IGTInvSystemEnvs,
        GTInventorViewModelHandler,
        GTInventorLicenseContext
    >
    { 
        public string LicServers { get; set; }
        public string WorkingDir { get; internal set; }
        public string PrjFile { get; set; }
        public string InvAppOptionsDest { get; set; }
        public string InvCustomDest { get; set; }
        public List<string> GardenorAddIns { get; set; } = new List<string>();
        public List<string> AllUserAddInsDependent { get; set; } = new List<string>();
        public List<string> AllUserAddInsIndependent { get; set; } = new List<string>();
        public List<string> UserAddInsDependent { get; set; } = new List<string>();
        public List<string> UserAddInsIndependent { get; set; } = new List<string>();

        /// <summary>
        /// The entries of the customization (UI) files, beside those of the options files that
        /// ViewModelHandler holds.
        /// </summary>
        public GTInventorViewModelHandler UiViewModelHandler { get; }

        private readonly Queue<GTGenericInventorTask> _workingLogic;
        /// <summary>
        /// With a null definition only the two view model handlers are created, and _workingLogic
        /// stays null.
        /// </summary>
        public GTInventorApp(GTGenericInventorAppDefinition appDefinition) : base(appDefinition)
        {
            ViewModelHandler = new GTInventorViewModelHandler();
            UiViewModelHandler = new GTInventorViewModelHandler();
            if (appDefinition == null)
            {
                return; 
            }
            // Queue order is execution order in every phase: clean-up first (it decides the option
            // destinations and deletes the old files), then the options and UI files written there,
            // the project file, the add-ins and the Content Center.
            _workingLogic = new Queue<GTGenericInventorTask>();
            _workingLogic.Enqueue(new GTInventorCleanUpTask());
            _workingLogic.Enqueue(new GTInvConfigAppenderTask(false));
            _workingLogic.Enqueue(new GTInvConfigAppenderTask(true));
            _workingLogic.Enqueue(new GTInvProjectFileTask());
            _workingLogic.Enqueue(new GTInventorAddInTask());
            _workingLogic.Enqueue(new GTInvContentCenterTask());
        }
        public override string GetExecutionDir()
        {
            return AppDefinition.GetExecutionDir();
        }
        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }

        public string GetReadOnlyExecutionFile() => AppDefinition.GetReadOnlyExecFile();

        public GTGenericConfigViewModel GetUiViewModel(GTConfigProType type) => UiViewModelHandler.GetViewModel(type);

        public GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> GetUnitUiViewModel(GTConfigProType type) => UiViewModelHandler.GetUnitViewModel(type);

        public JalleMexOptionsInfo GetViewModelForUiFile(GTConfigProType type, string file) => UiViewModelHandler.GetCproViewModelForConfigFile(type, file);

        internal JalleMexOptionsInfo AddToUiViewModel(IGTGenericProject prj, GTConfigProType type, string file, JalleMexOptionsCustomizationContext customizationContext) =>
            UiViewModelHandler.AddToConfigViewModel(prj, type, file, customizationContext);

        internal JalleMexOptionsInfo FindUiInfoModel(string file, FileInfo fileInfo, GTConfigProType type) => UiViewModelHandler.FindInfoModel(file, fileInfo, type);
        /// <summary>
        /// The language lists are recomputed from the install folder on every call. With Yes, only
        /// the installed languages plus None and System are offered; otherwise every enum value is.
        /// </summary>
        public List<GTInventorLang> GetLangsToShow(GTYesNo filterLang)
        {
            AppDefinition.Strategy.ApplyLangValues();
            return filterLang == GTYesNo.Yes ? AppDefinition.GetInstalledLang() : AppDefinition.GetAllLang();
        }
        /// <summary>
        /// Here and in OnStart the tasks run before the process. In validation and before-start the
        /// process runs first.
        /// </summary>
        public override void OnAfterStart(IJalleMex<IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext> prj)
        {
            foreach (var task in _workingLogic)
            {
                task.OnAfterDo(prj, this);
            }
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext> prj)
        {
            // Sync is requested only when sync is enabled or alerting and the project's
            // SyncBeforeProjectStart is 1. In that case the start preparation runs in the callback
            // of the status message instead of here.
            if ((GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled)|| GTGlobals.AppStatus.Contains(GTAppStates.Syncalert) ) && prj.Prj.SyncBeforeProjectStart == 1)
            {
                prj.SendProgressDetail("Starting project synchronization");
                GTMessenger.Send(new GTAddAppStatus(GTAppStates.ProjectSyncerOnly,(bool ret)=> SyncBeforeStart(prj,ret)));
            }
            else
            {
                DoBeforeStart(prj);
            }
        }

        public override void OnStart(IJalleMex<IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext> prj)
        {
            // The snapshots taken in SyncBeforeStart are cleared as the start begins.
            prj.Model.SelectableConfigProsBeforeSync.Clear();
            prj.Model.SelectableChooseKeysBeforeSync.Clear();

            foreach (var task in _workingLogic)
            {
                task.OnDo(prj, this);
            }
            Process.OnDo(prj, this);
        }
        public override void OnValidate(IJalleMex<IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext> prj)
        {
            // The whole validation runs through the UI dispatcher helper, because it clears view
            // models and choose keys before the tasks refill them.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ClearViewModels();
                UiViewModelHandler.ClearViewModels();
                prj.ProjectChooseKeys?.Clear();
                // The first task that throws stops the remaining ones. A validation error is
                // recorded and logged; any other exception is swallowed.
                try
                {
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
                    JalleMexLogger.GetInstance().AddMessage(prj.Prj.ProjectId, JalleMexType.Inventor,ex.ErrorObject.Error);
                }
                catch { }
            });
        }


        private void DoBeforeStart(IJalleMex<IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext> prj)
        {
            // The language chosen in the view model is copied to the project before the process
            // and the tasks prepare the start.
            prj.Prj.Lang = prj.Model.AppViewModel.Lang;
            Process.OnBeforeDo(prj, this);
            foreach (var task in _workingLogic)
            {
                task.OnBeforeDo(prj, this);
            }
        }

        private void SyncBeforeStart(IJalleMex<IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext> prj, bool ret)
        {
            // Sync goes ahead when the callback reports true or an Inventor installation has been
            // found. Otherwise the start is prepared without syncing.
            if (ret || GTGlobals.AppStatus.Contains(GTAppStates.InventorFound))
            {
                Logger.Info("Start sync project before start");
                GTMessenger.Send<GTForceSynchronizationMessage>();
                // One shared budget of 10000 steps of 10 ms, about 100 seconds, covers both waits:
                // first for the sync to begin while sync stays enabled, then for it to end. Time
                // spent in the first wait is no longer available for the second.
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

                // Copies of the current selectable entries are taken before OnValidate runs again
                // on the synchronized project.
                prj.Model.SelectableConfigProsBeforeSync = new ObservableCollection<JalleMexOptionsInfo>(prj.Model.SelectableConfigProsAll);
                prj.Model.SelectableChooseKeysBeforeSync = new ObservableCollection<JalleMexOptionsInfo>(prj.Model.SelectableChooseKeys);

                OnValidate(prj);
                // The fixed 3 second pause separates the revalidation, which goes through the UI
                // dispatcher helper, from the start preparation that follows.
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
