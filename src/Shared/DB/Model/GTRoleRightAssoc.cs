/*
 * Entity row associating a role id with a right id and a boolean value; equality and hashing use
 * the Id key only.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblRoleRightAssoc")]
    public sealed class GTRoleRightAssoc
    {
        [Key]
        public long Id { get; set; }

        public long RightId { get; set; }

        public long RoleId { get; set; }

        /// <summary>
        /// Holds a bool, not text; GTRoleRightDto carries the same bool under the same name.
        /// </summary>
        public bool TxtValue { get; set; }


        public override bool Equals(object obj)
        {
            var assoc = obj as GTRoleRightAssoc;
            if (assoc == null) return false;
            return this.Id == assoc.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
