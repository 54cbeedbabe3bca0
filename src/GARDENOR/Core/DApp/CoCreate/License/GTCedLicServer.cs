/*
 * Models a named license server for data-bound views, with status flags whose setters raise change
 * notifications through SetProperty. The Up setter keeps Down as its opposite, and Down starts
 * true. PingHost pings the server name on a background thread, waits up to two seconds, sets
 * Reachable, and returns the round-trip time in milliseconds or -1.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.Core.DApp.CoCreate.License
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTCedLicServer : GTBindableBaseNoValidation
    {
        /// <summary>
        /// The field is assigned directly, so construction raises no change notification for Name.
        /// </summary>
        public GTCedLicServer(string name)
        {
            _name = name;
        }

        private bool _up = false;

        #region Bindable Props

        public bool Down
        {
            get => _down;
            set => SetProperty(ref _down, value);
        }
        private bool _down = true;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        private string _name;

        public bool NotRequested
        {
            get => _notRequested;
            set => SetProperty(ref _notRequested, value);
        }
        private bool _notRequested = false;

        public string Ping
        {
            get => _ping;
            set => SetProperty(ref _ping, value);
        }
        private string _ping;

        public bool Reachable
        {
            get => _reachable;
            set => SetProperty(ref _reachable, value);
        }
        private bool _reachable = false;

        public bool Up
        {
            get => _up;
            set
            {
                // Up also sets Down to its negation, keeping them opposite. Assigning Down
                // directly does not update Up.
                SetProperty(ref _up, value);
                Down = !value;
            }
        }

        #endregion

        #region Logic

        private long PingHost()
        {
            long ret = -1;
            var thread = new Thread(() =>
            {
                var ping = new System.Net.NetworkInformation.Ping();
                try
                {
                    // Name is used as the host name or address, with a 2000 ms reply timeout.
                    PingReply reply = ping.Send(Name, 2000);
                    // Exceptions from Send, such as an unresolvable name, are swallowed, leaving
                    // ret at -1.
                    if (reply?.Status == IPStatus.Success)
                        ret = reply.RoundtripTime;
                }
                catch (Exception)
                {
                }
            });

            thread.Start();
            // Reachable records whether the ping thread finished within 2000 ms with a successful
            // reply. A failed or refused ping leaves ret at -1.
            Reachable = thread.Join(2000) && ret >= 0;
            return ret;
        }
        #endregion
    }
}
