/*
 * Entity row linking a member id to a group id with an access type; both ids are nullable, and the
 * row's identity is the IntId key alone.
 */
using Shared.DB.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblAccessGroupMember")]
    public sealed class GTAccessGroupMemberEntity
    {
        public GTAccessType AccessType { get; set; }

        public long? IntGroupId { get; set; }

        [Key]
        public long IntId { get; set; }

        public long? IntMemberId { get; set; }

        /// <summary>
        /// Two rows with the same group and member but different IntId values are unequal;
        /// GetHashCode hashes the same key, so sets and dictionaries agree with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var target = obj as GTAccessGroupMemberEntity;
            if (target == null) return false;
            return this.IntId == target.IntId;
        }

        public override int GetHashCode()
        {
            var value = this.IntId.GetHashCode();

            return value;
        }
    }
}
