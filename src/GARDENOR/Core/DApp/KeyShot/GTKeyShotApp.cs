/*
 * Represents a configured KeyShot application built from one app definition. It owns a new view
 * model handler, and it asks its definition for the execution directory and file. Each lifecycle
 * hook (validate, before start, start, after start) forwards the project and this app to the
 * matching method on Process. Any ordering of these stages is decided by the caller, not here.
 */
using Database.Model.Templates.System;
using System.Windows;
using Shared.DApp.Generic;
using GARDENOR.Core.DApp.KeyShot.ConfigTasks;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.KeyShot.UI;
using GARDENOR.Shared.DB.DTO;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.KeyShot {
    public class GTKeyShotApp : GTAbstractDApp<GTKeyShotApp, GTGenericKeyShotAppDefinition, GTKeyShotProcess, GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyShotViewModelHandler, GTAutoProjectLicenseContext> {

        #region Public Fields

        /// <summary>
        /// Only code in the same assembly can assign this; it is not set anywhere in this class.
        /// </summary>
        public string WorkingDir { get; internal set; }

        #endregion Public Fields

        #region Constructors and Destructors

        /// <summary>
        /// Each app instance gets its own handler. Projects that create view models from this app
        /// share that handler.
        /// </summary>
        public GTKeyShotApp(GTGenericKeyShotAppDefinition appDefinition) : base(appDefinition) {
            ViewModelHandler = new GTKeyShotViewModelHandler();
        }

        #endregion Constructors and Destructors

        #region Public Methods

        public override string GetExecutionDir() {
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile() {
            return AppDefinition.GetExecFile();
        }

        /// <summary>
        /// Passes itself along so the process can read app state while handling the project.
        /// </summary>
        public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyShotViewModelHandler, GTAutoProjectLicenseContext> prj) {
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyShotViewModelHandler, GTAutoProjectLicenseContext> prj) {
            Process.OnBeforeDo(prj, this);
        }

        public override void OnStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyShotViewModelHandler, GTAutoProjectLicenseContext> prj) {
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyShotViewModelHandler, GTAutoProjectLicenseContext> prj) {
            Process.OnValidate(prj, this);
        }

        #endregion Public Methods
    }
}
