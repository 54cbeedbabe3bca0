using GARDENOR.DApp.SolidWorks.License.impl;
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.DApp.SolidWorks.License.Data
{
    /// <summary>
    /// One SolidWorks licence server (port@host) with its state and its last answers (Requester);
    /// the twin of GTPtcLicServer.
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSolidWorksLicServer : GTBindableBaseNoValidation
    {
        private bool _up;

        public bool Down { get; set; }

        public string Name { get; set; }

        public bool NotRequested { get; set; }

        public bool Offline { get; set; }

        public GTSolidWorksLicContext Requester { get; set; } = new GTSolidWorksLicContext();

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

        /// <summary>Asks the server for its licences with lmutil; blocks up to timeoutMs.</summary>
        public void RequestLicense(string lmUtilExe, int timeoutMs)
        {
            Requester.DoRequests(lmUtilExe, this, timeoutMs);
        }
    }
}
