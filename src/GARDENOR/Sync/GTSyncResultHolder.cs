namespace GARDENOR.Sync
{
    /// <summary>
    /// The result of a file sync as the client status bar keeps it
    /// (GTAbstractClientStatusBarViewModel.SyncResultHolder). Nothing reads from it yet, so it
    /// carries no data.
    /// </summary>
    public class GTSyncResultHolder
    {
    }
}
