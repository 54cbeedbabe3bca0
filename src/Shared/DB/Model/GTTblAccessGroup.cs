/*
 * Entity row for an access group with a name, a comment, an OldId column and an int locked value
 * instead of GTYesNo.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Shared.DB.Model
{
    [Table("TblAccessGroup")]
    public sealed class GTTblAccessGroup
    {
        public int BlnLocked { get; set; }

        [Key]
        public long IntId { get; set; }

        public long OldId { get; set; }


        public string TxtComment { get; set; }

        public string TxtGroupName { get; set; }

        /// <summary>
        /// Equality and hash use IntId only; OldId takes no part, so two rows sharing an OldId stay
        /// distinct.
        /// </summary>
        public override bool Equals(object obj)
        {
            var target = obj as GTTblAccessGroup;
            if (target == null) return false;
            return this.IntId == target.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
