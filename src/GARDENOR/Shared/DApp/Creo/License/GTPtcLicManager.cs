using Shared.DApp;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Shared.DApp.Creo.License
{
    /// <summary>
    /// The Starter's manager of the PTC licence servers (JalleMexBuilder creates it): every server
    /// that a Creo project or start names (GTAddPtcLicenseContextMessage) is listed once in
    /// GTPtcLicServerViewModel, with the context that the licence page's analysis fills.
    /// </summary>
    public class GTPtcLicManager : IGTDAppLicManager
    {
        public GTPtcLicManager()
        {
            GTMessenger.Register<GTAddPtcLicenseContextMessage>(this, (_, msg) => GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                new GTPtcLicServer { Name = msg.Server, Requester = new GTPtcLicenseContext() }.AddServerToViewModel()));
        }
    }
}
