/*
 * Adapts the generic auto-project process to KeyShot by passing its two identifiers to the base
 * constructor. When configured, it copies the project's internal id and license context from the
 * supplied project onto itself; the app argument is not read.
 */
using Database.Model.Templates.System;
using Shared.Const;
using Shared.DApp.Generic;
using Shared.Util;
using GARDENOR.Shared.DApp.KeyShot.UI;
using GARDENOR.Shared.DB.DTO;
using AutoProjectApp.DApp;

namespace GARDENOR.Core.DApp.KeyShot.ConfigTasks {
    public class GTKeyShotProcess : GTGenericAutoProjectProcess<GTKeyShotApp, GTCreoProjectDto, IGTAutoProjectSystemEnvs
                                                                , GTKeyShotViewModelHandler, GTAutoProjectLicenseContext> {

        #region Constructors and Destructors

        public GTKeyShotProcess() : base("keyshot", "KeyShot") {
        }

        #endregion Constructors and Destructors

        #region Implement JalleMexConfigTask

        /// <summary>
        /// Copies state from the project only. Id comes from the wrapped DTO's IntProjectId, and
        /// LicenseContext is taken as the same reference the project holds.
        /// </summary>
        protected override void Configure(IGTBasicProject<GTCreoProjectDto, IGTAutoProjectSystemEnvs, GTAutoProjectLicenseContext> prj, GTKeyShotApp app) {
            Id = prj.Prj.IntProjectId;
            LicenseContext = prj.LicenseContext;
        }

        #endregion Implement JalleMexConfigTask
    }
}
