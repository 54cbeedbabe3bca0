using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.Generic;
using GARDENOR.Shared.DApp.SolidWorks;
using GARDENOR.Shared.DApp.SolidWorks.UI;

namespace GARDENOR.Core.DApp.SolidWorks
{
    /// <summary>
    /// Abstract generic SolidWorks task: base of the config tasks that GTSolidWorksApp runs in its
    /// queue.
    /// </summary>
    public abstract class GTGenericSolidWorksTask : GTGenericTask<GTSolidWorksApp, IGTSwxProject, IGTSwxSystemEnvs, GTSolidWorksViewModelHandler, GTSolidWorksLicenseContext>
    {
        /// <summary>
        /// Parent key of the SolidWorks user settings under HKEY_CURRENT_USER.
        /// </summary>
        protected const string SolidWorksUserRegKey = @"SOFTWARE\SolidWorks";

        /// <summary>
        /// Name of the key that holds the user's settings of the app's release, below
        /// SolidWorksUserRegKey: "SOLIDWORKS " plus the release (as GTSaveRestoreSwUserConfig names
        /// it for a path-based install).
        /// </summary>
        protected static string GetUserConfigKey(GTSolidWorksApp app)
        {
            return "SOLIDWORKS " + app.GetRelease();
        }
    }
}
