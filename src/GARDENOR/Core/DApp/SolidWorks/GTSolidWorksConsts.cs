/*
 * SolidWorks display and process names, and the config.sldreg file name.
 */
namespace GARDENOR.Core.DApp.SolidWorks
{
    internal static class GTSolidWorksConsts
    {
        public const string Name = "SolidWorks";
        public const string ProcessName = "SLDWORKS";
        public const string ConfigSldreg = "config.sldreg";
    }
}
