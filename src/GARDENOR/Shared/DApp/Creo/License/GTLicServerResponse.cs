using PostSharp.Patterns.Model;
using Shared.ViewModel;
using System.Collections.Generic;
using System.Linq;

namespace GARDENOR.Shared.DApp.Creo.License
{
    /// <summary>
    /// One licence server answer for a Creo feature: free and used counts, users, whether the
    /// feature is a base licence, an extension or an option, and the triad it is served by. Answers
    /// of several servers for one feature are summed with AddToCount and AddUsers.
    /// </summary>
    [NotifyPropertyChanged]
    public class GTLicServerResponse : GTBindableBaseNoValidation
    {
        /// <summary>An answer for the feature with no licences counted yet.</summary>
        public GTLicServerResponse(string featureName)
        {
            FeatureName = featureName;
            TranslatedFeatureName = featureName;
            TriadServers = string.Empty;
            User = new List<GTPtcLicUser>();
        }

        /// <summary>
        /// Copies the answer; the user list is a new list with the same users, so merging into the
        /// copy leaves the original unchanged.
        /// </summary>
        public GTLicServerResponse(GTLicServerResponse other)
        {
            FeatureName = other.FeatureName;
            TranslatedFeatureName = other.TranslatedFeatureName;
            Free = other.Free;
            Used = other.Used;
            NotFound = other.NotFound;
            IsBase = other.IsBase;
            IsExtension = other.IsExtension;
            IsOption = other.IsOption;
            TriadServers = other.TriadServers;
            User = new List<GTPtcLicUser>(other.User ?? new List<GTPtcLicUser>());
        }

        public string FeatureName { get; set; }

        /// <summary>Free licences; -1 means uncounted.</summary>
        public int Free { get; set; }

        public bool IsBase { get; set; }

        public bool IsExtension { get; set; }

        public bool IsOption { get; set; }

        /// <summary>The server did not report the requested feature.</summary>
        public bool NotFound { get; set; }

        /// <summary>The display name of the feature from the licence resource file.</summary>
        public string TranslatedFeatureName { get; set; }

        /// <summary>The servers of the triad that serves the feature; empty when not a triad.</summary>
        public string TriadServers { get; set; }

        public int Used { get; set; }

        public List<GTPtcLicUser> User { get; set; }

        public void AddToCount(GTLicServerResponse licServerResponse)
        {
            // A Free of -1 (uncounted) on either side stays -1 after merging instead of being
            // summed.
            if (Free == -1 || licServerResponse.Free == -1) Free = -1; else Free += licServerResponse.Free;
            Used += licServerResponse.Used;
            // Found on any server counts as found.
            NotFound = NotFound && licServerResponse.NotFound;
        }

        public void AddUsers(List<GTPtcLicUser> users)
        {
            if (users == null) return;
            // Skips users already in the list, so merging the same answer twice adds no duplicates.
            foreach (var u in users.Where(u => !User.Contains(u))) User.Add(u);
        }
    }
}
