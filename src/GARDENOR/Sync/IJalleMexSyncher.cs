namespace GARDENOR.Sync
{
    /// <summary>
    /// A syncher of the files that the projects of a CAD program use.
    /// </summary>
    public interface IJalleMexSyncher
    {
    }
}
