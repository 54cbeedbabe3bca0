/*
 * Fixes the generic task base to the FreeStyle type arguments so FreeStyle tasks can derive
 * without repeating them; it adds no members.
 */
using AutoProjectApp.DApp;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.FreeStyle.UI;
using GARDENOR.Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Util;

namespace GARDENOR.Core.DApp.FreeStyle
{
    internal abstract class GTGenericFreeStyleTask : GTGenericTask<GTFreeStyleApp, GTFreeStyleProjectDto,
        IGTFreestyleSystemEnvs, GTFreeStyleViewModelHandler, GTFreeStyleLicenseContext>
    {
    }
}
