/*
 * Runs the MathCad app as a generic auto-project process registered under a fixed key and display
 * name. Configure copies the project's integer id and its license context onto the process before
 * any run stage uses them.
 */
using AutoProjectApp.DApp;
using Shared.DApp.Generic;

namespace GARDENOR.Core.DApp.MathCad.ConfigTasks
{ 
    public class GTMathCadProcess : GTGenericAutoProjectProcess<GTMathCadApp, GARDENOR.Shared.DB.DTO.GTCreoProjectDto, Database.Model.Templates.System.IGTAutoProjectSystemEnvs, GARDENOR.Shared.DApp.MathCad.UI.GTMathCadViewModelHandler, AutoProjectApp.DApp.GTAutoProjectLicenseContext>
    {
        public GTMathCadProcess() : base("mathcad", "MathCad") { }

        protected override void Configure(IGTBasicProject<GARDENOR.Shared.DB.DTO.GTCreoProjectDto, Database.Model.Templates.System.IGTAutoProjectSystemEnvs, AutoProjectApp.DApp.GTAutoProjectLicenseContext> prj, GTMathCadApp app)
        {
            // The process takes the project's integer id, not its DTO, as its own Id.
            this.Id = prj.Prj.IntProjectId;
            this.LicenseContext = prj.LicenseContext;
        }
    }
}
