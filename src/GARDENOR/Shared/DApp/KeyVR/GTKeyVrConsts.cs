/*
 * Name is KeyShot, the same as in GTKeyShotConsts; only ProcessName differs.
 */
using Shared.Enums.Attributes;

namespace GARDENOR.Shared.DApp.KeyVR
{
    public static class GTKeyVrConsts
    {
        public const string Name = "KeyShot";

        public const string ProcessName = "keyVR";
    }
}
