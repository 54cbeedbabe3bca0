using System.IO;

namespace Shared.Sync
{
    /// <summary>
    /// A file found on disk, as the sync and the option files hand it on.
    /// </summary>
    public class GTFileInfo
    {
        private readonly FileInfo _fileInfo;

        public GTFileInfo(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        public string FullName => _fileInfo.FullName;
    }
}
