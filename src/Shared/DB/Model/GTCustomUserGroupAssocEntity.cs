using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to TblCustomUserGroupAssoc; the user and group are linked by string ids.
    /// </summary>
    [Table("TblCustomUserGroupAssoc")]
    public class GTCustomUserGroupAssocEntity
    {
        public string GroupId { get; set; }

        [Key]
        public long IntId { get; set; }

        public string UserId { get; set; }

        /// <summary>
        /// Equality uses UserId and GroupId, but hashing uses IntId, so two rows with the same pair
        /// and different IntId compare equal yet hash apart.
        /// </summary>
        public override bool Equals(object obj)
        {
            var assoc = obj as GTCustomUserGroupAssocEntity;
            if (assoc == null) return false;
            return this.UserId == assoc.UserId && this.GroupId == assoc.GroupId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
