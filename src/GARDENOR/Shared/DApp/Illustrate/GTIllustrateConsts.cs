/*
 * Illustrate display name and its lower-case process name.
 */
namespace GARDENOR.Shared.DApp.Illustrate
{
    public static class GTIllustrateConsts
    {
        public const string Name = "Illustrate";

        public const string ProcessName = "illustrate";
    }
}
