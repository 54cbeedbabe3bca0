using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to TblCreoLicFiles: a Creo PSF key file. Equality rests only on the key.
    /// </summary>
    [Table("TblCreoLicFiles")]
    public sealed class GTTblCreoLicFiles
    {
        [Key]
        public long IntId { get; set; }

        public string DisplayName { get; set; }

        public string Comment { get; set; }

        public string PsfKeyName { get; set; }

        public int Locked { get; set; }

        public int SortPos { get; set; }

        public override bool Equals(object obj)
        {
            return obj is GTTblCreoLicFiles other && IntId == other.IntId;
        }

        public override int GetHashCode()
        {
            return IntId.GetHashCode();
        }
    }
}
