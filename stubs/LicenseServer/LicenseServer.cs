// Stand-in for the maker's licence server, which can't be had. It always refuses: no licence,
// ever. It holds only what GARDENOR's licence manager (GARDENOR.License.GTLicenseManager) calls;
// no request leaves the machine, and no answer of this stand-in grants a feature.
namespace LicenseServer
{
    /// <summary>The answer to one licence request. From this stand-in it is always a refusal.</summary>
    public sealed class LicenseAnswer
    {
        private LicenseAnswer(string reason)
        {
            Reason = reason;
        }

        /// <summary>Always false: the stand-in grants nothing.</summary>
        public bool Granted => false;

        public string Reason { get; }

        internal static LicenseAnswer Refuse(string feature, string servers) =>
            new LicenseAnswer("No licence for feature '" + feature + "' (servers: " + (servers ?? "") +
                              "): stand-in for the maker's licence server, which always refuses.");
    }

    /// <summary>
    /// Client side of the maker's licence server for one server list (port@host entries separated
    /// by ';'). Check asks whether a feature could be had, CheckOut takes it, CheckIn gives it back;
    /// Borrow takes it for some days away from the network, Return gives a borrowed one back early.
    /// Here Check, CheckOut, Borrow and Return always refuse, and CheckIn has nothing to give back.
    /// </summary>
    public sealed class LicenseServerClient
    {
        public LicenseServerClient(string servers)
        {
            Servers = servers;
        }

        private string Servers { get; }

        public LicenseAnswer Check(string feature, string version) => LicenseAnswer.Refuse(feature, Servers);

        public LicenseAnswer CheckOut(string feature, string version) => LicenseAnswer.Refuse(feature, Servers);

        public void CheckIn(string feature)
        {
        }

        public LicenseAnswer Borrow(string feature, string version, double days) => LicenseAnswer.Refuse(feature, Servers);

        public LicenseAnswer Return(string feature) => LicenseAnswer.Refuse(feature, Servers);
    }
}
