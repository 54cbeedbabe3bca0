/*
 * Entity row for a user with an ObjectSid string, three alias variants, a comment and a locked
 * flag.
 */
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblShadowUser")]
    public sealed class GTShadowUserEntity
    {
        public GTYesNo BlnLocked { get; set; }

        [Key]
        public long IntId { get; set; }

        public string ObjectSid { get; set; }

        public string TxtComment { get; set; }

        public string TxtElrotraAlias { get; set; }

        public string TxtElrotraAliasLong { get; set; }

        public string TxtElrotraAliasShort { get; set; }

        /// <summary>
        /// Unlike GTShadowCustomUserEntity, identity here is the IntId key, so two rows with the
        /// same ObjectSid or alias compare unequal when their keys differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            var user = obj as GTShadowUserEntity;
            if (user == null) return false;
            return this.IntId == user.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
