/*
 * Entity row tying a user id string to a group id string, treated as a value pair, so rows with
 * equal pairs collapse into one entry in hash-based sets.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblCustomUserGroupAssoc")]
    public class GTCustomUserGroupAssocEntity
    {
        public string GroupId { get; set; }

        [Key]
        public long IntId { get; set; }

        public string UserId { get; set; }

        /// <summary>
        /// Equality and hashing both use UserId and GroupId; IntId is not considered.
        /// </summary>
        public override bool Equals(object obj)
        {
            var assoc = obj as GTCustomUserGroupAssocEntity;
            if (assoc == null) return false;
            return this.UserId == assoc.UserId && this.GroupId == assoc.GroupId;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null id hashes as 0; multiplying by 397 before the XOR keeps swapped pairs
                // such as (A,B) and (B,A) from hashing alike in general, and unchecked lets the
                // product wrap rather than throw in a checked build.
                return ((this.UserId == null ? 0 : this.UserId.GetHashCode()) * 397)
                    ^ (this.GroupId == null ? 0 : this.GroupId.GetHashCode());
            }
        }
    }
}
