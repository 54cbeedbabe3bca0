using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace Shared.Util
{
    /// <summary>
    /// Windows' own view of a path (GetFinalPathNameByHandle): links resolved, a mapped drive as
    /// its UNC path.
    /// </summary>
    internal static class GTNativeFileMethods
    {
        private const uint FileReadAttributes = 0x80;

        private const uint FileShareAll = 0x7;

        private const uint OpenExisting = 3;

        private const uint FileFlagBackupSemantics = 0x02000000;

        /// <summary>
        /// The final path without its "\\?\" prefix: "C:\..." or "UNC\server\share\...".
        /// </summary>
        public static string GetFinalPathName(string path)
        {
            using (var handle = CreateFile(path, FileReadAttributes, FileShareAll, IntPtr.Zero, OpenExisting, FileFlagBackupSemantics, IntPtr.Zero))
            {
                if (handle.IsInvalid)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                var result = new StringBuilder(1024);
                var length = GetFinalPathNameByHandle(handle, result, (uint)result.Capacity, 0);
                if (length == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                var finalPath = result.ToString();
                return finalPath.StartsWith(@"\\?\", StringComparison.Ordinal) ? finalPath.Substring(4) : finalPath;
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
            uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint GetFinalPathNameByHandle(SafeFileHandle file, StringBuilder filePath, uint filePathLength, uint flags);
    }
}
