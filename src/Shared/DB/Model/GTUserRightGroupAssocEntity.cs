/*
 * Entity row associating a user id with a right group id, with a locked flag and a comment; both
 * ids are required longs.
 */
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblUserRightGroupAssociation")]
    public sealed class GTUserRightGroupAssocEntity
    {
        public GTYesNo BlnLocked { get; set; }

        [Key]
        public long IntId { get; set; }

        public long IntRightGroupId { get; set; }

        public long IntUserId { get; set; }

        public string TxtComment { get; set; }

        /// <summary>
        /// Identity is IntId only; a second row with the same user and right group is a different,
        /// unequal object.
        /// </summary>
        public override bool Equals(object obj)
        {
            var assoc = obj as GTUserRightGroupAssocEntity;
            if (assoc == null) return false;
            return this.IntId == assoc.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
