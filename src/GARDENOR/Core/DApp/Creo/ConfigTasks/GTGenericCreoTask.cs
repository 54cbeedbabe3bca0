/*
 * Fixes the generic task's type arguments to the Creo app, project DTO, system environments, view
 * model handler and license context, giving Creo tasks one shared base.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.UI;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DB.DTO;

namespace GARDENOR.Core.DApp.Creo.ConfigTasks; 

internal abstract class GTGenericCreoTask : GTGenericTask<GTCreoApp, GTCreoProjectDto, IGTCreoSystemEnvs, GTCreoViewModelHandler, GTCreoLicenseContext> {
    protected GTGenericCreoTask() { }
}
