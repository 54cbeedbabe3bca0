namespace GARDENOR.Sync
{
    /// <summary>
    /// A syncher that still compares files while a restart is pending during the first sync.
    /// </summary>
    public interface IGTFileSyncher
    {
    }
}
