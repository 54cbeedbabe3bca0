/*
 * Holds a bindable list of license servers that rejects blank names and case-insensitive
 * duplicates.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GARDENOR.Shared.DApp.Creo.License;
using Shared.Extensions;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    public class GTPtcLicServerViewModel : ObservableCollection<GTPtcLicServer>
    {
        public GTPtcLicServer AddServer(GTPtcLicServer server)
        {
            if (!server.Name.IsEmpty() && !this.Any(x => string.Equals(x.Name, server.Name, StringComparison.OrdinalIgnoreCase)))
                Add(server);
            // Returns the argument even when it was not added.
            return server;
        }
    }
}
