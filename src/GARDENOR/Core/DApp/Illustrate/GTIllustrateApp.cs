/*
 * Ties an Illustrate app definition to its process. The execution directory and executable path
 * come straight from the definition. Each lifecycle hook (OnValidate, OnBeforeStart, OnStart,
 * OnAfterStart) forwards to the matching method on Process, passing the project and this app. The
 * hooks hold no logic of their own, so the order in which they run is set by the caller of these
 * overrides.
 */
using GARDENOR.Core.DApp.Illustrate.ConfigTasks;
using Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Illustrate.UI;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Messages;
using GARDENOR.Shared.DApp.Generic.App;
using Database.Model.Templates.System;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.Illustrate
{
    public class GTIllustrateApp : GTAbstractDApp<GTIllustrateApp, GTIllustrateAppDefinition,
        GTIllustrateProcess, GTCreoProjectDto,
        IGTAutoProjectSystemEnvs, GTIllustrateViewModelHandler,
        GTAutoProjectLicenseContext>
    {

        public GTIllustrateApp(GTIllustrateAppDefinition appDefinition) : base(appDefinition)
        {
            // Each app instance gets its own handler, which a project can later take as its view
            // model holder.
            ViewModelHandler = new GTIllustrateViewModelHandler();
        }

        /// <summary>
        /// Can be set only from inside this assembly; everything else can only read it.
        /// </summary>
        public string WorkingDir { get; internal set; }

        public override string GetExecutionDir()
        {
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile()
        {
            // Resolves to InstallPath\bin\Executable, so both InstallPath and Executable must be
            // set before this is called.
            return AppDefinition.GetExecFile();
        }

        public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTIllustrateViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTIllustrateViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnBeforeDo(prj, this);
        }

        public override void OnStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTIllustrateViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTIllustrateViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnValidate(prj, this);
        }
    }
}
