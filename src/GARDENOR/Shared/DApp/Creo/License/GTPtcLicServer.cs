using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.DApp.Creo.UI;
using PostSharp.Patterns.Model;
using Shared.ViewModel;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;

namespace GARDENOR.Shared.DApp.Creo.License
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTPtcLicServer : GTBindableBaseNoValidation
    {
        private bool _up;

        public bool Down { get; set; }

        public string Name { get; set; }

        public bool NotRequested { get; set; }

        public bool Offline { get; set; }

        public string Ping { get; set; }

        public bool Reachable { get; set; }

        public GTPtcLicenseContext Requester { get; set; }

        public string ResponseTime { get; set; }

        public bool Up
        {
            get => _up;
            set
            {
                SetProperty(ref _up, value);
                // Setting Up always sets Down to its opposite, so Down should not be set on its
                // own.
                Down = !value;
            }
        }

        public void RequestLicense(IEnumerable<string> baseLics, IEnumerable<string> features, string pfPlStatusExe, string licRes, int timeout)
        {
            // Requester must be set before this call, since it is used without a null check.
            Requester.DoRequests(baseLics, features, pfPlStatusExe, this, licRes, timeout);
        }

        /// <summary>
        /// Pings the license host and stores if the host is reachable in this instance
        /// </summary>
        /// <returns>The roundtrip time, if the host is reachable; -1 if the host is unreachable</returns>
        private long PingHost()
        {
            var ret = -1L;

            // The ping runs on a separate thread so the caller waits at most about 2000 ms.
            var thread = new Thread(() =>
            {
                var ping = new Ping();
                try
                {
                    // Name must contain '@' with the host after it. Without it, indexing [1]
                    // throws, the catch swallows it, and ret stays -1.
                    var reply = ping.Send(Name.Split('@')[1], 2000);

                    if (reply?.Status == IPStatus.Success)
                        ret = reply.RoundtripTime;
                }
                catch
                {
                }
            });

            thread.Start();
            // Reachable records whether the ping thread finished within 2000 ms with a successful
            // reply. A finished thread with a failed reply returns -1.
            Reachable = thread.Join(2000) && ret >= 0;

            return ret;
        }

        internal void AddServerToViewModel()
        {
            var viewModel = Ioc.Default.GetService<GTPtcLicServerViewModel>();
            viewModel?.AddServer(this);
        }
    }
}
