/*
 * Entity row linking a unit id to an ancestor id with a locked flag; identity rests on IntId only,
 * so a repeated AncestorId and UnitId pair makes separate, unequal rows.
 */
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblMultiUnitAggregation")]
    public sealed class GTMultiUnitEntity
    {
        public long AncestorId { get; set; }

        [Key]
        public long IntId { get; set; }


        public GTYesNo Locked { get; set; }

        public long UnitId { get; set; }



        public override bool Equals(object obj)
        {
            var unit = obj as GTMultiUnitEntity;
            if (unit == null) { return false; }
            return this.IntId == unit.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
