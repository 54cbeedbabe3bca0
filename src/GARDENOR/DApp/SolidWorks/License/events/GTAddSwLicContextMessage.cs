/*
 * Immutable message carrying a license server, the lmutil executable path and a timeout; the
 * server is trimmed, so a null server throws.
 */
namespace GARDENOR.DApp.SolidWorks.License.events
{
    public class GTAddSwLicContextMessage
    {
        public string LmUtilExe { get; }
        public string Server { get; }
        public int Timeout { get; }

        public GTAddSwLicContextMessage(string server, string lmUtilExe, int timeout)
        {
            Server = server.Trim();
            LmUtilExe = lmUtilExe;
            Timeout = timeout;
        }
    }
}
