/*
 * Entity row for a custom project group with name, description, color, image, an int group type
 * and lock value, and a long sort position.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblCustomProjectGroup")]
    public sealed class GTTblProjectGrouping
    {
        public string Color { get; set; }

        public string Description { get; set; }

        public int GroupType { get; set; }

        public string Image { get; set; }

        [Key]
        public long IntId { get; set; }

        public int Locked { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Long here, while Pos on GTCustomProjectGroupAssocEntity is an int.
        /// </summary>
        public long Pos { get; set; }

        /// <summary>
        /// Returns false for null or any other type, otherwise compares IntId alone; the hash uses
        /// the same key.
        /// </summary>
        public override bool Equals(object obj)
        {
            GTTblProjectGrouping grouping = obj as GTTblProjectGrouping;
            return ((grouping != null) && (this.IntId == grouping.IntId));
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
