/*
 * Describes one row of TblCreoLicServer whose only behaviour is identity by IntId; the other
 * properties are stored and returned with no checks.
 */
using Api.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to TblCreoLicServer: a Creo licence server the admin offers. Equality rests only on
    /// the key.
    /// </summary>
    [Table("TblCreoLicServer")]
    public sealed class GTTblCreoLicServer
    {
        [Key]
        public long IntId { get; set; }

        public string DisplayName { get; set; }

        public string Comment { get; set; }

        public string CreoLicServer { get; set; }

        public int Locked { get; set; }

        public int SortPos { get; set; }

        public int IsBackup { get; set; }

        public int Behavior { get; set; }

        public GTPtcBackupLicServerBehavior BackupBehavior { get; set; }

        public override bool Equals(object obj)
        {
            return obj is GTTblCreoLicServer other && IntId == other.IntId;
        }

        public override int GetHashCode()
        {
            // Hashing IntId alone keeps the hash in step with Equals, so changing IntId while an
            // instance sits in a HashSet or serves as a dictionary key leaves it unfindable there.
            return IntId.GetHashCode();
        }
    }
}
