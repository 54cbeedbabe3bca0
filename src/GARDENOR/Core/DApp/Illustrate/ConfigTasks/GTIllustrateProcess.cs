/*
 * Fits the Illustrate process into the generic auto-project process pipeline. Its only custom step
 * is Configure, which copies the project's integer id and its license context from the project
 * onto this process.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Illustrate.UI;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.Messages;
using Shared.DApp.Generic;
using Shared.Messages;

namespace GARDENOR.Core.DApp.Illustrate.ConfigTasks
{
    public class GTIllustrateProcess : GTGenericAutoProjectProcess<GTIllustrateApp, GTCreoProjectDto, 
        IGTAutoProjectSystemEnvs, GTIllustrateViewModelHandler, 
        GTAutoProjectLicenseContext>
    {
        public GTIllustrateProcess() : base("illustrate", "Illustrate")
        {
        }

        protected override void Configure(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj, GTIllustrateApp app)
        {
            Id = prj.Prj.IntProjectId;
            LicenseContext = prj.LicenseContext;
        }
    }
}
