using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Inventor;
using GARDENOR.Shared.DApp.Inventor.UI;

namespace GARDENOR.Core.DApp.Inventor
{
    /// <summary>
    /// Abstract generic Inventor Task
    /// </summary>
    public abstract class GTGenericInventorTask : GTGenericTask<GTInventorApp, IGTInvProject, IGTInvSystemEnvs, GTInventorViewModelHandler, GTInventorLicenseContext>
    {
    }
}
