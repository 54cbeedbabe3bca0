namespace GARDENOR.Shared.Quartz
{
    /// <summary>
    /// Names of the Quartz jobs and triggers.
    /// </summary>
    public static class GTJobNameGenerator
    {
        /// <summary>
        /// One name per source and destination pair, e.g. "FileSyncer \\srv\env -> C:\env".
        /// </summary>
        public static string GetFileSyncerJobName(string source, string destination)
        {
            return "FileSyncer " + source + " -> " + destination;
        }
    }
}
