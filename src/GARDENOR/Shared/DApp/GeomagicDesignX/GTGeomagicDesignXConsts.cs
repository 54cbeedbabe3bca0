/*
 * GeomagicDesignX display name and its process name, RapidformMain.
 */
namespace GARDENOR.Shared.DApp.GeomagicDesignX
{
    public static class GTGeomagicDesignXConsts
    {
        public const string Name = "GeomagicDesignX";
        public const string ProcessName = "RapidformMain";
    }
}
