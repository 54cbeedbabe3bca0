/*
 * Ties the key_vr process to a project: the base constructor receives the process name and a
 * label, and Configure copies the project's integer id and license context onto the process.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.KeyShot.ConfigTasks;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.App;
using GARDENOR.Shared.DApp.KeyShot;
using GARDENOR.Shared.DApp.KeyVR.UI;
using GARDENOR.Shared.DB.DTO;
using System.ComponentModel;
using GARDENOR.Shared.DApp.Project;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.KeyVR.ConfigTasks
{
    public class GTKeyVrProcess : GTGenericAutoProjectProcess<GTKeyVrApp, GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTKeyVrViewModelHandler, GTAutoProjectLicenseContext>
    {

        public GTKeyVrProcess() : base("key_vr", "KeyShot")
        {
        }

        /// <summary>
        /// Reads prj.Prj.IntProjectId and prj.LicenseContext directly; the app argument is not used
        /// here.
        /// </summary>
        protected override void Configure(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj, GTKeyVrApp app)
        {
            Id = prj.Prj.IntProjectId;
            LicenseContext = prj.LicenseContext;
        }

    }
}
