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
    }
}
