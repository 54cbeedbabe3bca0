/*
 * Adapts a Creo Schematics definition to the generic app lifecycle. The execution directory and
 * executable come straight from the definition: its bin folder and the executable file inside it.
 * Each lifecycle hook forwards the project and this app to the matching method of the Process
 * task. OnBeforeStart goes to OnBeforeDo, OnStart to OnDo, OnAfterStart to OnAfterDo, and
 * OnValidate to OnValidate.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.Schematics.ConfigTasks;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.Schematics.UI;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.Schematics
{
    /// <summary>
    /// The Creo Schematics application of an auto project; every lifecycle step is the process task's.
    /// </summary>
    public class GTSchematicsApp : GTAbstractDApp<GTSchematicsApp, GTSchematicsAppDefinition, GTSchematicsProcess,
        GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTSchematicsViewModelHandler, GTAutoProjectLicenseContext>
    {
        /// <summary>
        /// Can be set only from within this assembly; no member of this class reads or writes it.
        /// </summary>
        public string WorkingDir { get; internal set; }

        public GTSchematicsApp(GTSchematicsAppDefinition appDefinition)
            : base(appDefinition)
        {
            // Every app instance gets its own view-model handler, created along with it.
            ViewModelHandler = new GTSchematicsViewModelHandler();
        }

        public override string GetExecutionDir()
        {
            // For an InstallPath of "D:\Creo" this yields "D:\Creo\bin".
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }

        public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTSchematicsViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTSchematicsViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnBeforeDo(prj, this);
        }

        public override void OnStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTSchematicsViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTSchematicsViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnValidate(prj, this);
        }
    }
}
