/*
 * Wraps a KeyShot definition as a runnable KeyVR app. The constructor gives the app a new
 * view-model handler, and the execution directory and file come from the definition's bin folder
 * and bin name. Each lifecycle hook passes the project and this app to the matching GTKeyVrProcess
 * step: validate, before-start, start and after-start map to OnValidate, OnBeforeDo, OnDo and
 * OnAfterDo.
 */
using GARDENOR.Core.DApp.KeyVR.ConfigTasks;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.KeyVR.UI;
using AutoProjectApp.DApp;
using GARDENOR.Shared.Const;
using GARDENOR.Shared.DB.DTO;
using NLog;
using Shared.Util;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Project;
using Shared.DApp.Generic;
using Shared.Messages.Impl;
using GARDENOR.Shared.Messages;

namespace GARDENOR.Core.DApp.KeyVR
{
    using GARDENOR.Shared.DB.DTO;
    
    using GARDENOR.Shared.DApp.Generic;
    using GARDENOR.Shared.DApp.KeyShot;

    public class GTKeyVrApp : GTAbstractDApp<GTKeyVrApp, GTGenericKeyVrAppDefinition, GTKeyVrProcess, GTCreoProjectDto
        , IGTAutoProjectSystemEnvs, GTKeyVrViewModelHandler, GTAutoProjectLicenseContext>
    {
        /// <summary>
        /// The setter is internal, so only code in this assembly can assign it; nothing in this
        /// class sets or reads it.
        /// </summary>
        public string WorkingDir { get; internal set; }

        public GTKeyVrApp(GTGenericKeyVrAppDefinition appDefinition) : base(appDefinition)
        {
            ViewModelHandler = new GTKeyVrViewModelHandler();
        }

        /// <summary>
        /// Resolves to the definition's BinFolder.
        /// </summary>
        public override string GetExecutionDir()
        {
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }

        public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyVrViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyVrViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnBeforeDo(prj, this);
        }

        public override void OnStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyVrViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyVrViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnValidate(prj, this);
        }
    }
}
