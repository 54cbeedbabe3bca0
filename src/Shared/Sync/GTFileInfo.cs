using System;
using System.IO;

namespace Shared.Sync
{
    /// <summary>
    /// A file found on disk, as the sync and the option files hand it on, with its length and
    /// time as they were when it was found.
    /// </summary>
    public class GTFileInfo
    {
        public GTFileInfo(FileInfo fileInfo)
        {
            FullName = fileInfo.FullName;
            if (fileInfo.Exists)
            {
                Length = fileInfo.Length;
                LastWriteTimeUtc = fileInfo.LastWriteTimeUtc;
            }
        }

        public string FullName { get; }

        public long Length { get; }

        public DateTime LastWriteTimeUtc { get; }
    }
}
