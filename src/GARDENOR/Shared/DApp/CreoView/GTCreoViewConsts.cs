/*
 * ProcessName keeps .exe, unlike the other process names here.
 */
namespace GARDENOR.Shared.DApp.CreoView
{
    public static class GTCreoViewConsts
    {
        public const string Name = "Creo View";
        public const string ProcessName = "pview.exe";
    }
}
