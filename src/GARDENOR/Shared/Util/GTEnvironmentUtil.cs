using Shared;
using Shared.DB;
using Shared.Extensions;
using Shared.Util;
using System;
using System.Linq;

namespace GARDENOR.Shared.Util
{
    public static class GTEnvironmentUtil
    {
        public static void SetUnitEnvironmentVariables(string applicationFolder = "")
        {
            // The variables are set for the current process, so processes started from it
            // afterwards inherit them.
            if (GTGlobals.UseUnits())
            {
                // Set unit environment variables
                // Note: These are set only if we have a unit and can be used in starter scripts like ~/generator.cmd
                // And also in scripts that are also used by the server
                Environment.SetEnvironmentVariable(
                    "GARDENOR_UNIT_NAME",
                    GTGlobals.CurrentUnits.Last()?.Unit?.TxtUnitName ?? string.Empty
                );

                // The last unit folder is taken as the active one. Last() throws if the folder
                // list is empty.
                Environment.SetEnvironmentVariable("GARDENOR_UNIT_DIR", GTAppUtil.GetCurrentUnitFolders(applicationFolder).Last());
                Environment.SetEnvironmentVariable("GARDENOR_UNIT_DIR_NAME", System.IO.Path.GetFileName(GTAppUtil.GetCurrentUnitFolders(applicationFolder).Last()));

            }
            else
            {
                // Setting an empty value removes the variable, so scripts see it as undefined
                // rather than left over from an earlier call.
                Environment.SetEnvironmentVariable("GARDENOR_UNIT_NAME", string.Empty);
                Environment.SetEnvironmentVariable("GARDENOR_UNIT_DIR", string.Empty);
                Environment.SetEnvironmentVariable("GARDENOR_UNIT_DIR_NAME", string.Empty);
            }
        }
    }
}
