/*
 * Defines three message types with get-only properties: a request to add a license context
 * (server, base license and feature lists, status executable path, LicRes and timeout), a
 * parameterless notice that license status might have changed, and a reset request with a force
 * flag.
 */
using System.Collections.Generic;

namespace GARDENOR.Shared.DApp.Creo.License
{
    public class GTAddPtcLicenseContextMessage
    {
        public List<string> BaseLics { get; }
        public List<string> Features { get; }
        public string LicRes { get; }
        public string PfPlStatusExe { get; }
        public string Server { get; }
        public int Timeout { get; }

        public GTAddPtcLicenseContextMessage(
            string server,
            List<string> baseLics,
            List<string> features,
            string pfplStatusExe,
            string licRes,
            int timeout)
        {
            // The server is trimmed here, so its readers never see surrounding whitespace; a null
            // server throws at this point.
            Server = server.Trim();
            // Both lists are stored as passed, so later changes by the caller show through these
            // properties.
            Features = features;
            BaseLics = baseLics;
            PfPlStatusExe = pfplStatusExe;
            LicRes = licRes;
            Timeout = timeout;
        }
    }

    public class GTLicStatusMightChanged
    {
        public GTLicStatusMightChanged() { }
    }

    public class GTResetPtcLicenseContext
    {
        public bool Force { get; }

        /// <summary>
        /// Callers that omit the argument get a reset with Force false.
        /// </summary>
        public GTResetPtcLicenseContext(bool force = false)
        {
            Force = force;
        }
    }
}
