using System.Diagnostics;
using System.IO;

namespace Shared.Util
{
    public static class GTVersionUtil
    {
        /// <summary>
        /// The file version of an executable as one comparable number (major, minor, build and
        /// private part, four digits each below major); 0 when the file is missing.
        /// </summary>
        public static long FileVersionFromExeToLong(string exe)
        {
            if (!File.Exists(exe))
            {
                return 0;
            }

            var info = FileVersionInfo.GetVersionInfo(exe);
            return ((((long)info.FileMajorPart * 10000 + info.FileMinorPart) * 10000) + info.FileBuildPart) * 10000 + info.FilePrivatePart;
        }
    }
}
