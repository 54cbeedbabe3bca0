namespace Shared.Const
{
    /// <summary>
    /// Names of per-application subfolders.
    /// </summary>
    public static class GTApplicationFolders
    {
        /// <summary>
        /// Gardenor maps to the empty string, so combining it with a parent path gives the parent
        /// folder itself.
        /// </summary>
        public const string Gardenor = "";

        public const string Parametric = "parametric";

        public const string ElementsDirect = "elements_direct";

        public const string App = "application";

        public const string CedDrafting = "ced_drafting";

        public const string CreoView = "creo_view";

        public const string GeomagicDesignX = "geomagic_design_x";

        public const string Illustrate = "illustrate";

        public const string Keyshot = "keyshot";

        public const string KeyVr = "key_vr";

        public const string Mathcad = "mathcad";

        public const string Schematics = "schematics";

        public const string SolidWorks = "solid_works";

        public const string Inventor = "inventor";

        public const string AutoCad = "auto_cad";
    }
}
