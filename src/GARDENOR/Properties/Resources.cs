using System.Drawing;

namespace GARDENOR.Properties
{
    /// <summary>
    /// The resources the program carries.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The template of config.db: an empty SQLite database, which an empty file is; the
        /// migrations (Shared/Config/Migrations) create its tables.
        /// </summary>
        internal static byte[] userConfig => new byte[0];

        /// <summary>
        /// The FlexNet status tool that the SolidWorks licence status runs; it is the vendor's and
        /// not shipped here (README), so the embedded copy is empty.
        /// </summary>
        internal static byte[] lmutil => new byte[0];

        // The language flags: blank placeholders of a flag's size.
        internal static Bitmap us => Flag();
        internal static Bitmap tw => Flag();
        internal static Bitmap ch => Flag();
        internal static Bitmap ko => Flag();
        internal static Bitmap fr => Flag();
        internal static Bitmap de => Flag();
        internal static Bitmap it => Flag();
        internal static Bitmap sys => Flag();
        internal static Bitmap es => Flag();
        internal static Bitmap jp => Flag();
        internal static Bitmap ru => Flag();
        internal static Bitmap br => Flag();

        private static Bitmap Flag() => new Bitmap(16, 11);
    }
}
