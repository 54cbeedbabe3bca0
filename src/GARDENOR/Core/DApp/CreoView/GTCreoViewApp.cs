/*
 * Connects a Creo View definition to the generic app lifecycle. Both the execution directory and
 * the executable path are delegated to the definition, so they follow its InstallPath. Each
 * lifecycle hook forwards the project, together with this app, to the matching step of Process.
 * The view model handler is created once, when the app is constructed.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.CreoView.ConfigTasks;
using GARDENOR.Shared.DApp.CreoView.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp.Generic;
using Shared.DB.DTO;
using Shared.Enums;
using Shared.Util;
using System.Windows;

namespace GARDENOR.Core.DApp.CreoView
{
    public class GTCreoViewApp : GTAbstractDApp<GTCreoViewApp, GTCreoViewAppDefinition, GTCreoViewProcess, GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTCreoViewViewModelHandler, GTAutoProjectLicenseContext>
    {
        public string WorkingDir { get; internal set; }

        public GTCreoViewApp(GTCreoViewAppDefinition appDefinition) : base(appDefinition)
        {
            // A new handler is created for each app instance, so it exists before any lifecycle
            // hook runs.
            this.ViewModelHandler = new GTCreoViewViewModelHandler();
        }

        /// <summary>
        /// The value is computed from the definition's InstallPath on every call, so reassigning
        /// that property changes the result.
        /// </summary>
        public override string GetExecutionDir()
        {
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }

        public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTCreoViewViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTCreoViewViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnBeforeDo(prj, this);
        }

        /// <summary>
        /// Start maps to the process's OnDo, and the before and after hooks map to OnBeforeDo and
        /// OnAfterDo. Passing this app lets the process reach it.
        /// </summary>
        public override void OnStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTCreoViewViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTCreoViewViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnValidate(prj, this);
        }
    }
}
