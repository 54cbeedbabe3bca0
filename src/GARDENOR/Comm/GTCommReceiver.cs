using System;
using System.ServiceModel;
using Shared;

namespace GARDENOR.Comm
{
    /// <summary>
    /// Answers the calls of later starts of this program (GTMainServiceContract) on the address of
    /// this instance's role.
    /// </summary>
    public class GTCommReceiver : IDisposable
    {
        private readonly ServiceHost _host;

        public GTCommReceiver()
        {
            var role = GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:admin") ? "conf" : "starter";
            _host = new ServiceHost(typeof(GTMainServiceContract));
            _host.AddServiceEndpoint(typeof(IGTMainService), new NetNamedPipeBinding(), GTCommUtil.GenerateMainAddress(role));
            _host.Open();
        }

        public void Close() => _host.Close();

        public void Dispose() => Close();
    }
}
