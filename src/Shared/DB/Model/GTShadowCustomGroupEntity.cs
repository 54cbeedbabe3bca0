/*
 * Entity row for a custom group carrying a string Id separate from the numeric IntId key, plus a
 * name, description and selection and lock flags.
 */
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblShadowCustomGroup")]
    public class GTShadowCustomGroupEntity
    {
        public string Description { get; set; }

        public string Id { get; set; }

        [Key]
        public long IntId { get; set; }

        public GTYesNo IsSelected { get; set; }

        public GTYesNo Locked { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Equality and hashing use the string Id, not the IntId key; a null Id makes GetHashCode
        /// throw NullReferenceException.
        /// </summary>
        public override bool Equals(object obj)
        {
            var group = obj as GTShadowCustomGroupEntity;
            if (group == null) return false;
            return this.Id == group.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
