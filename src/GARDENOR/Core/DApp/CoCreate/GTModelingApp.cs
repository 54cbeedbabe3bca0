/*
 * Runs a modeling project through its process object and a fixed, ordered queue of tasks: the file
 * handler first, then the plotdef handler. Validation runs the process first and then each task;
 * the first GTValidationException stops the remaining tasks and is stored as the error object and
 * logged. Before start, an optional project synchronization wait comes first, then the project
 * language is copied from the view model, then the process and the tasks run. Start and
 * after-start run the tasks first and the process last.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.Logging;
using GARDENOR.Shared.Util;
using PostSharp.Patterns.Model;
using Shared;
using Shared.AppStatus;
using Shared.DApp;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using System.Collections.Generic;
using System.Threading;
using App_CED.DApp.CoCreate.ConfigTasks.impl;
using Shared.Messages.Impl;

namespace GARDENOR.Core.DApp.CoCreate
{
    public class GTModelingApp : GTAbstractDApp<GTModelingApp, GTAbstractModelingAppDefinition, GTModelingProcess,
        GTTblCedProjectDTO, IGTCedSystemEnvs, GTModelingViewModelHandler, GTCedLicenseContext>
    {
        /// <summary>
        /// Used only for ordered iteration and never dequeued, so the same task instances, and any
        /// paths they store during validation, are reused in every phase.
        /// </summary>
        private readonly Queue<GTGenericModelingTask> _workingLogic;

        public string WorkingDir
        {
            get;
            internal set;
        }

        public GTModelingApp(GTAbstractModelingAppDefinition appDefinition)
            : base(appDefinition)
        {
            ViewModelHandler = new GTModelingViewModelHandler();
            _workingLogic = new Queue<GTGenericModelingTask>();
            // The enqueue order sets the task order in every phase.
            _workingLogic.Enqueue(new GTModelingFileHandlerTask());
            _workingLogic.Enqueue(new GTModelingPlotdefHandlerTask());
        }

        public override string GetExecutionDir()
        {
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }

        public List<string> GetLangsToShow(GTYesNo filterLang, string corpDir, string siteDir)
        {
            AppDefinition.Strategy.ApplyLangValues(corpDir, siteDir);
            return filterLang == GTYesNo.Yes ? AppDefinition.GetInstalledLang() : AppDefinition.GetAllLang();
        }

        public override void OnAfterStart(IJalleMex<GTTblCedProjectDTO, IGTCedSystemEnvs, GTModelingViewModelHandler
            , GTCedLicenseContext> prj)
        {
            foreach (var logic in _workingLogic)
            {
                logic.OnAfterDo(prj, this);
            }

            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTTblCedProjectDTO, IGTCedSystemEnvs,
            GTModelingViewModelHandler, GTCedLicenseContext> prj)
        {
            // Synchronization happens only when sync is enabled or alerted and the project asks
            // for it. In that case DoBeforeStart runs later from the status callback, not here.
            if ((GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled) || GTGlobals.AppStatus
                    .Contains(GTAppStates.Syncalert))
                && prj.Prj.SyncBeforeProjectStart == GTYesNo.Yes)
            {
                prj.SendProgressDetail("Starting project synchronization");
                GTMessenger.Send(new GTAddAppStatus(GTAppStates.ProjectSyncerOnly, ret => SyncBeforeStart(prj, ret)));
            }
            else
            {
                DoBeforeStart(prj);
            }
        }

        public override void OnStart(IJalleMex<GTTblCedProjectDTO, IGTCedSystemEnvs,
            GTModelingViewModelHandler, GTCedLicenseContext> prj)
        {
            foreach (var logic in _workingLogic)
            {
                logic.OnDo(prj, this);
            }

            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTTblCedProjectDTO, IGTCedSystemEnvs,
            GTModelingViewModelHandler, GTCedLicenseContext> prj)
        {
            // Only validation exceptions are caught here; any other exception propagates to the
            // caller.
            try
            {
                Process.OnValidate(prj, this);
                foreach (var logic in _workingLogic)
                {
                    logic.OnValidate(prj, this);
                }
            }
            catch (GTValidationException e)
            {
                ErrorObject = e.ErrorObject;
                prj.ErrorObject = e.ErrorObject;
                JalleMexLogger.GetInstance().AddMessage(prj.Prj.Id, JalleMexType.Modeling, new[] { e.ErrorObject.Error });
            }
        }

        private void DoBeforeStart(IJalleMex<GTTblCedProjectDTO, IGTCedSystemEnvs,
            GTModelingViewModelHandler, GTCedLicenseContext> prj)
        {
            // The language is copied before the process and tasks run, so they see the selection
            // from the view model.
            prj.Prj.Lang = prj.Model.AppViewModel.Lang;

            Process.OnBeforeDo(prj, this);
            foreach (var logic in _workingLogic)
            {
                logic.OnBeforeDo(prj, this);
            }
        }

        private void SyncBeforeStart(IJalleMex<GTTblCedProjectDTO, IGTCedSystemEnvs,
            GTModelingViewModelHandler, GTCedLicenseContext> prj, bool ret)
        {
            if (ret || GTGlobals.AppStatus.Contains(GTAppStates.ModelingFound))
            {
                GTMessenger.Send<GTForceSynchronizationMessage>();
                // 10000 steps of 10 ms give about 100 seconds, and this budget is shared by both
                // wait loops.
                var maxCounter = 10000;
                while (!GTGlobals.AppStatus.Contains(GTAppStates.SyncRunning) &&
                       GTGlobals.AppStatus.Contains(GTAppStates.SyncEnabled) && maxCounter > 0)
                {
                    Thread.Sleep(10);
                    maxCounter = maxCounter - 1;
                }

                // Shares the counter with the first loop, so if waiting for the sync to start used
                // up the budget, this wait is skipped.
                while (GTGlobals.AppStatus.Contains(GTAppStates.SyncRunning) && maxCounter > 0)
                {
                    Thread.Sleep(10);
                    maxCounter = maxCounter - 1;
                }

                // Validation runs again after the sync, and the tasks recompute their stored
                // state. Errors found here are recorded but do not stop DoBeforeStart after the
                // 3-second pause.
                OnValidate(prj);
                Thread.Sleep(3000);
                DoBeforeStart(prj);
            }
            else
            {
                DoBeforeStart(prj);
            }
        }
    }
}
