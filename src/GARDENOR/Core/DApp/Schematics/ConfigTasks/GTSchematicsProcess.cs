using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Schematics;
using GARDENOR.Shared.DApp.Schematics.UI;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.Schematics.ConfigTasks
{
    /// <summary>
    /// Process task that starts Creo Schematics as an auto project.
    /// </summary>
    public class GTSchematicsProcess : GTGenericAutoProjectProcess<GTSchematicsApp, GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTSchematicsViewModelHandler, GTAutoProjectLicenseContext>
    {
        /// <summary>
        /// Registers the process under the folder "schematics" with the display name "Schematics".
        /// </summary>
        public GTSchematicsProcess() : base(GTSchematicsConsts.ProjectFolder, GTSchematicsConsts.Name) { }

        protected override void Configure(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj, GTSchematicsApp app)
        {
            // The process id and licence context are taken from the project when it is configured.
            this.Id = prj.Prj.IntProjectId;
            this.LicenseContext = prj.LicenseContext;
        }
    }
}
