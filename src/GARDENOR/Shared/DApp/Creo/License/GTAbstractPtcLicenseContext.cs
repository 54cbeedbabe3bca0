using System.Collections.Concurrent;

namespace GARDENOR.Shared.DApp.Creo.License
{
    /// <summary>
    /// The answers of one Creo licence server, keyed by feature name. The analysers fill it.
    /// </summary>
    public abstract class GTAbstractPtcLicenseContext : ConcurrentDictionary<string, GTLicServerResponse>
    {
        /// <summary>How long the status tool may run for one request, in milliseconds.</summary>
        public int TimeoutMs { get; set; }
    }
}
