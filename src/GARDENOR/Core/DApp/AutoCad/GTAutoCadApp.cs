using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.AutoCad.UI;
using GARDENOR.Shared.DApp.Generic.App;

namespace GARDENOR.Core.DApp.AutoCad
{
    using global::Shared.DApp.Generic;

    /// <summary>
    /// AutoCAD application wrapper; each lifecycle hook forwards to the process task, which does
    /// the actual environment setup and launch.
    /// </summary>
    public class GTAutoCadApp : GTAbstractDApp<
        GTAutoCadApp, GTGenericAutoCadAppDefinition,
        ConfigTasks.GTAutoCadProcess,
        IGTAcadProject,
        IGTAcadSystemEnvs,
        GTAutoCadViewModelHandler,
        GTAutoProjectLicenseContext>
    {

        /// <summary>
        /// Set during validation to the project's startup folder or, when that is empty, the
        /// execution directory; the start step reads it back.
        /// </summary>
        public string WorkingDir { get; internal set; }
        //----------------------------------------------------------
        /// <summary> Initializes a new instance of the <see cref="GTAutoCadApp"/> class. </summary>
        /// <param name="appDefinition">The appDefinition<see cref="GTGenericAutoCadAppDefinition"/>. </param>
        public GTAutoCadApp(GTGenericAutoCadAppDefinition appDefinition)
            : base(appDefinition)
        {
            // View model for this app
            ViewModelHandler = new GTAutoCadViewModelHandler();
        }


        //-------------------------------------------------------------
        /// <summary> The OnValidate. </summary>
        /// <param name="prj">The prj<see cref="IJalleMex{IGTAcadProject, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoProjectLicenseContext}"/>. </param>
        public override void OnValidate(IJalleMex<IGTAcadProject, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            // Validation fills folders, environment variables and WorkingDir, so it must run
            // before OnStart.
            Process.OnValidate(prj, this);
        }

        //-------------------------------------------------------------
        /// <summary> The OnBeforeStart. </summary>
        /// <param name="prj">The prj<see cref="IJalleMex{IGTAcadProject, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoProjectLicenseContext}"/>. </param>
        public override void OnBeforeStart(IJalleMex<IGTAcadProject, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            // Repeats the environment setup and runs the pre-start batches before the application
            // is launched.
            Process.OnBeforeDo(prj, this);
        }

        //-------------------------------------------------------------
        /// <summary> The OnStart. </summary>
        /// <param name="prj">The prj<see cref="IJalleMex{IGTAcadProject, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoProjectLicenseContext}"/>. </param>
        public override void OnStart(IJalleMex<IGTAcadProject, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            // Writes the start batch file and launches the application under the license context.
            Process.OnDo(prj, this);
        }

        //-------------------------------------------------------------
        /// <summary> The OnAfterStart. </summary>
        /// <param name="prj">The prj<see cref="IJalleMex{IGTAcadProject, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoProjectLicenseContext}"/>. </param>
        public override void OnAfterStart(IJalleMex<IGTAcadProject, IGTAcadSystemEnvs, GTAutoCadViewModelHandler, GTAutoProjectLicenseContext> prj)
        {
            Process.OnAfterDo(prj, this);
        }

        public override string GetExecutionDir()
        {
            // Directory and executable come from the definition's strategy, so the variant (plain,
            // Architecture, Mechanical, Lt) decides them.
            return AppDefinition.GetExecutionDir();
        }

        public override string GetExecutionFile()
        {
            return AppDefinition.GetExecFile();
        }
    }
}
