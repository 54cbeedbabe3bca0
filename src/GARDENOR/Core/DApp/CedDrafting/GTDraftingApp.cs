/*
 * Represents one Drafting installation as a launchable app. It forwards each lifecycle hook
 * (validate, before start, start, after start) to the base class's Process object and passes
 * itself along. That process task calls back into GetExecutionDir and GetExecutionFile, which ask
 * the definition, and the definition asks its strategy. As a result, the paths come from the
 * registry data the strategy stored.
 */
using Database.Model.Templates.System;
using Shared.AppStatus;
using Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using Shared.DB.DTO;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.DApp.CedDrafting.UI;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.CedDrafting {
    public class GTDraftingApp : GTAbstractDApp<GTDraftingApp, GTAbstractDraftingAppDefinition, GTDraftingProcess, GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTDraftingViewModelHandler, GTAutoProjectLicenseContext> {
        public string WorkingDir { get; internal set; }

        public GTDraftingApp(GTAbstractDraftingAppDefinition appDefinition) : base(appDefinition) {
            // Each app instance gets its own view-model handler, which GTDraftingViewModelHandler
            // binds to the Drafting view model.
            ViewModelHandler = new GTDraftingViewModelHandler();
        }

        public override string GetExecutionDir() {
            // The definition resolves this through its strategy to the registry install path.
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile() {
            // The path is the install path joined with the definition's Exe, as computed by
            // GTDraftingStrategy.GetExecFile.
            return AppDefinition.GetExecFile();
        }

        public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTDraftingViewModelHandler, GTAutoProjectLicenseContext> prj) {
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTDraftingViewModelHandler, GTAutoProjectLicenseContext> prj) {
            Process.OnBeforeDo(prj, this);
        }

        public override void OnStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTDraftingViewModelHandler, GTAutoProjectLicenseContext> prj) {
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTDraftingViewModelHandler, GTAutoProjectLicenseContext> prj) {
            Process.OnValidate(prj, this);
        }
    }
}
