/*
 * Binds a Creo View project to the generic auto-project process. The base constructor gets a key
 * and a display name, and Configure copies the project's integer id and license context onto the
 * process.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.CreoView.UI;
using GARDENOR.Shared.DB.DTO;
using Shared;
using Shared.DApp.Generic;
using Shared.Util;

namespace GARDENOR.Core.DApp.CreoView.ConfigTasks
{
    public class GTCreoViewProcess : GTGenericAutoProjectProcess<GTCreoViewApp, GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTCreoViewViewModelHandler, GTAutoProjectLicenseContext>
    {
        public GTCreoViewProcess() : base("creo_view", "Creo View")
        {
        }

        /// <summary>
        /// Only the project wrapper supplies values here; the app argument is not read.
        /// </summary>
        protected override void Configure(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj, GTCreoViewApp app)
        {
            Id = prj.Prj.IntProjectId;
            LicenseContext = prj.LicenseContext;
        }
    }
}
