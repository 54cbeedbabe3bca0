/*
 * Schematics display and process names, plus the lower-case project folder name schematics.
 */
using GARDENOR.Shared.DApp.AutoCad;
using Shared.Enums.Attributes;

namespace GARDENOR.Shared.DApp.Schematics
{
    public static class GTSchematicsConsts
    {
        public const string Name = "Schematics";

        public const string ProcessName = "creoschematics";

        public const string ProjectFolder = "schematics";
    }
}
