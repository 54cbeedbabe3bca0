using Shared.DB.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to TblPsfFileAggregation: a Creo PSF key given to a user, group or project
    /// (AccessType says which; UserId is its id). Equality rests only on the key.
    /// </summary>
    [Table("TblPsfFileAggregation")]
    public sealed class GTPsfFileAggregationEntity
    {
        [Key]
        public long IntId { get; set; }

        public long PsfKeyId { get; set; }

        public GTAccessGroupType AccessType { get; set; }

        public long UserId { get; set; }

        public override bool Equals(object obj)
        {
            return obj is GTPsfFileAggregationEntity other && IntId == other.IntId;
        }

        public override int GetHashCode()
        {
            return IntId.GetHashCode();
        }
    }
}
