/*
 * MathCad display name and its process name, MathcadPrime.
 */
using Shared.Enums.Attributes;

namespace GARDENOR.Shared.DApp.MathCad
{
    public static class GTMathCadConsts
    {
        public const string Name = "MathCad";

        public const string ProcessName = "MathcadPrime";
    }
}
