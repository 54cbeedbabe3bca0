/*
 * Sets up the GeomagicDesignX process for one project. The base class gets two fixed strings, and
 * Configure copies the project's integer id and its license context onto the process, so the
 * process carries both values after that call.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.GeomagicDesignX.UI;
using GARDENOR.Shared.DB.DTO;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Util;

namespace GARDENOR.Core.DApp.GeomagicDesignX.ConfigTasks {
    /// <summary>
    /// The process of a GeomagicDesignX project, configured with the project's id and license context.
    /// </summary>
    public class GTGeomagicDesignXProcess : GTGenericAutoProjectProcess<GTGeomagicDesignXApp, GTCreoProjectDto, IGTAutoProjectSystemEnvs,GTGeomagicDesignXViewModelHandler,GTAutoProjectLicenseContext> {
        /// <summary>
        /// Every instance passes the same two literals to the generic process base, so all
        /// GeomagicDesignX processes share them.
        /// </summary>
        public GTGeomagicDesignXProcess() : base("geomagic_design_x", "GeomagicDesignX") { }

        protected override void Configure(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj,
            GTGeomagicDesignXApp app) {
            // The id comes from the project's integer id and the license context is the project's
            // own object, so the process sees the project's license state.
            Id = prj.Prj.IntProjectId;
            LicenseContext = prj.LicenseContext;
        }
    }
}
