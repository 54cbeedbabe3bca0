using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shared.Util;

namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// Finds database files when the requested one is missing.
    /// </summary>
    public static class GTDataBaseUtil
    {
        /// <summary>
        /// The full paths of the *.db files in the folder and in its configuration\database
        /// folder; files named elrotra.db come first. Empty when there are none.
        /// </summary>
        public static IReadOnlyList<string> SearchDirectory(string dir)
        {
            if (string.IsNullOrEmpty(dir)) return new List<string>();

            return new[] { dir, Path.Combine(dir, "configuration", "database") }
                   .Where(Directory.Exists)
                   .SelectMany(x => Directory.GetFiles(x, "*.db"))
                   .OrderBy(x => !string.Equals(Path.GetFileName(x), "elrotra.db", System.StringComparison.OrdinalIgnoreCase))
                   .ToList();
        }

        /// <summary>
        /// The databases in the database folder of this installation.
        /// </summary>
        public static IReadOnlyList<string> SearchForDBs() => SearchDirectory(GTAppUtil.GetDatabaseFolder());
    }
}
