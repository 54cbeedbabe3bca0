/*
 * Pins the generic task base to the modeling app, CED project, system environment, view model
 * handler and license context types.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.CoCreate;
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.DApp.Generic;
using Shared.DB.Model;

namespace GARDENOR.Core.DApp.CoCreate
{
    internal abstract class GTGenericModelingTask :
        GTGenericTask<GTModelingApp, GTTblCedProjectDTO, IGTCedSystemEnvs, GTModelingViewModelHandler, GTCedLicenseContext>
    {
    }
}
