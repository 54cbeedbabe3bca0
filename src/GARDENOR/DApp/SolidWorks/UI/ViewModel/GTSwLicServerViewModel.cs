using System;
using System.Collections.ObjectModel;
using System.Linq;

using GARDENOR.DApp.SolidWorks.License.Data;

using Shared.Extensions;

namespace GARDENOR.DApp.SolidWorks.UI.ViewModel
{
    /// <summary>
    /// Observable list of license servers; it raises change notifications when servers are added.
    /// </summary>
    public class GTSwLicServerViewModel : ObservableCollection<GTSolidWorksLicServer>
    {
        public GTSolidWorksLicServer AddServer(GTSolidWorksLicServer server)
        {
            // Empty names are not added; names are compared ignoring case, so a name differing only
            // in case counts as a duplicate.
            if (!server.Name.IsEmpty() && !this.Any(x => string.Equals(x.Name, server.Name, StringComparison.OrdinalIgnoreCase)))
                this.Add(server);

            // Returned even when it was not added.
            return server;
        }
    }
}
