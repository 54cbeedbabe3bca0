/*
 * Wraps a definition and a view-model handler into an app whose run stages all go through the
 * shared Process. The execution directory and file come from the definition, and each of the four
 * hooks passes the project and this app to the Process method for its stage. WorkingDir can be
 * written only from inside this assembly.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.MathCad.UI;
using GARDENOR.Shared.DB.DTO;
using AutoProjectApp.DApp;
using GARDENOR.Core.DApp.MathCad.ConfigTasks;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.MathCad
{
    public class GTMathCadApp : GTAbstractDApp<GTMathCadApp, GTMathCadAppDefinition, GTMathCadProcess,
        GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTMathCadViewModelHandler, GTAutoProjectLicenseContext>
    {
        public string WorkingDir { get; internal set; }

        #region Constructors

        /// <summary>
        /// Each app instance gets its own new handler, so handlers are not shared between apps.
        /// </summary>
        public GTMathCadApp(GTMathCadAppDefinition appDefinition)
            : base(appDefinition)
        {
            ViewModelHandler = new GTMathCadViewModelHandler();
        }

        public override string GetExecutionDir()
        {
            // Both paths come from the definition's InstallPath; the file is that folder joined
            // with the fixed executable name.
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }

        /// <summary>
        /// The hook names differ from the Process names: after-start calls OnAfterDo, before-start
        /// calls OnBeforeDo, start calls OnDo and validate calls OnValidate, each with this app as
        /// the second argument.
        /// </summary>
        public override void OnAfterStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTMathCadViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnAfterDo(prj, this);
        }

        public override void OnBeforeStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTMathCadViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnBeforeDo(prj, this);
        }

        public override void OnStart(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTMathCadViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnDo(prj, this);
        }

        public override void OnValidate(IJalleMex<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTMathCadViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnValidate(prj, this);
        }

        #endregion
    }
}
