using Shared.DB.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to TblGardenorStatus; each row carries both an int and a text value, whichever the status
    /// type uses.
    /// </summary>
    [Table("TblGardenorStatus")]
    public sealed class GTGardenorStatusEntity
    {
        public GTGardenorStatus GardenorStatusType { get; set; }

        [Key]
        public long IntId { get; set; }

        public int IntValue { get; set; }

        public string TxtValue { get; set; }

        public override bool Equals(object obj)
        {
            var status = obj as GTGardenorStatusEntity;
            if (status == null) return false;
            return this.IntId == status.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
