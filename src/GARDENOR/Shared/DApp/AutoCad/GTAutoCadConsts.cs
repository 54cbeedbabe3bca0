/*
 * Holds acad, the AutoCAD process name, without an .exe extension.
 */
namespace GARDENOR.Shared.DApp.AutoCad
{
    public static class GTAutoCadConsts
    {
        public const string ProcessName = "acad";
    }
}
