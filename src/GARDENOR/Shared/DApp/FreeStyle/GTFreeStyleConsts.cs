/*
 * Name is Apps, not a form of FreeStyle.
 */
namespace GARDENOR.Shared.DApp.FreeStyle
{
    public static class GTFreeStyleConsts
    {
        public const string Name = "Apps";
    }
}
