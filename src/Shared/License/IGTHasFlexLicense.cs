namespace Shared.License
{
    /// <summary>
    /// A licence context whose feature is checked out of a FlexLM-style licence server, in the
    /// given version.
    /// </summary>
    public interface IGTHasFlexLicense
    {
        string GetFeature();

        string GetVersion();
    }
}
