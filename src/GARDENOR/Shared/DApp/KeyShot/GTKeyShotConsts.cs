/*
 * KeyShot display name and its lower-case process name.
 */
using Shared.Enums.Attributes;

namespace GARDENOR.Shared.DApp.KeyShot
{
    public static class GTKeyShotConsts
    {
        public const string Name = "KeyShot";

        public const string ProcessName = "keyshot";
    }
}
