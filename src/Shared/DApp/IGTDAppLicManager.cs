namespace Shared.DApp
{
    /// <summary>
    /// Watches the licences of a CAD program while the Starter runs; JalleMexBuilder creates one
    /// of each kind.
    /// </summary>
    public interface IGTDAppLicManager
    {
    }
}
