using PostSharp.Patterns.Model;
using Shared.ViewModel;
using Api.Enums.ELROTRA;
using System.Collections.Generic;
using System.ComponentModel;

// A DTO wrapper class for the ELROTRA database.

namespace GARDENOR.Shared.DB.DTO
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTCreoLicServerDto : GTBindableBaseNoValidation , IEqualityComparer<GTCreoLicServerDto>
    {
        public GTPtcBackupLicServerBehavior BackupBehavior { get; set; }

        //Comment of the row
        private string _comment;
        public string Comment {
            get => _comment;
            set => _comment = value;
        }

        //server string
        private string _creoLicServer;
        public string CreoLicServer { 
            get => _creoLicServer; 
            set => _creoLicServer=value;
        }

        //Displayed name for this entry
        private string _displayName;
        public string DisplayName { 
            get => _displayName; 
            set => _displayName = value;
        }

        public long IntId { get; set; }

        public bool Locked { get; set; }

        //Position in the sort list. Mostly the order of the backup servers.
        public int SortPos { get; set; }

        public bool Equals(GTCreoLicServerDto x, GTCreoLicServerDto y)
        {
            // Two nulls also compare unequal, so a null entry never matches another null in a set
            // or dictionary using this comparer.
            if (x == null || y == null) 
                return false;
            // Only the id decides equality; entries with the same id but different server, name or
            // comment count as the same entry.
            return x.IntId == y.IntId;
        }

        public int GetHashCode(GTCreoLicServerDto obj)
        {
            // Hash depends on IntId alone, matching Equals, so entries with the same id land in
            // the same bucket.
            const int seed = -2551651;
            return seed + obj.IntId.GetHashCode();
        }

    }
}
