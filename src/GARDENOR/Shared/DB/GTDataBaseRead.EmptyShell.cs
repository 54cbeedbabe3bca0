namespace GARDENOR.Shared.DB
{
    /// <summary>
    /// contains all methods for reading
    /// </summary>
    public abstract partial class GTDataBaseRead : GTDataBaseCacheQuery
    {
    }
}
