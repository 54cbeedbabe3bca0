using System.IO;

namespace Shared.Util
{
    public static class GTPathUtil
    {
        /// <summary>
        /// The full path of the folder that holds the path (a trailing separator aside), null for a
        /// root. Throws for null or a malformed path.
        /// </summary>
        public static string GetParentDirectory(string path) => new DirectoryInfo(path).Parent?.FullName;
    }
}
