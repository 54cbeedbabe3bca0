/*
 * Entity row for a custom user with name, alias, full name, email, an alternate name and a
 * comment, identified both by a numeric IntId key and a separate string Id.
 */
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblShadowCustomUser")]
    public class GTShadowCustomUserEntity
    {
        public string Alias { get; set; }

        public string AlternateUserName1 { get; set; }

        public string Comment { get; set; }

        public string Email { get; set; }

        public string FullName { get; set; }

        public string Id { get; set; }

        [Key]
        public long IntId { get; set; }

        public GTYesNo Locked { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Compares and hashes by the string Id rather than IntId, so two rows with equal Id are
        /// equal even with different keys; GetHashCode throws on a null Id.
        /// </summary>
        public override bool Equals(object obj)
        {
            var user = obj as GTShadowCustomUserEntity;
            if (user == null) return false;
            return this.Id == user.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
