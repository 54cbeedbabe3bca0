/*
 * Holds folder names as compile-time string constants, all lower case except _Images. Because they
 * are const, each value is copied into every assembly that uses it at compile time, so changing
 * one requires rebuilding those assemblies.
 */
namespace Shared.Const
{
    public static class GTFolderConsts
    {
        public const string AuthProvider = "auth_provider";
        public const string Configuration = "configuration";
        public const string Projects = "projects";
        public const string Data = "data";

        /// <summary>
        /// Shared Apps folder.
        /// </summary>
        public const string Apps = "apps";
        public const string Units = "units";
        public const string Users = "users";
        public const string Standard = "standard";
        public const string Database = "database";

        public const string _Images = "_Images";

        public const string Software = "software";
    }
}
