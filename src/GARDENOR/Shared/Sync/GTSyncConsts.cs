namespace GARDENOR.Shared.Sync
{
    /// <summary>Defines constants used for synchronization process</summary>
    public static class GTSyncConsts
    {
        /// <summary>Destination key</summary>
        public const string Destination = "destination";

        /// <summary>Type of synchronization process</summary>
        public const string Type = "type";
    }
}
