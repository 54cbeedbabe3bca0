/*
 * Entity row holding a query string with a comment and a locked flag; equality and hashing use
 * only the IntId key, so two rows with identical Query text remain distinct.
 */
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblLdapQuery")]
    public sealed class GTLdapQueryEntity
    {
        public string Comment { get; set; }

        [Key]
        public long IntId { get; set; }

        public GTYesNo Locked { get; set; }

        public string Query { get; set; }

        public override bool Equals(object obj)
        {
            var query = obj as GTLdapQueryEntity;
            if (query == null) return false;
            return this.IntId == query.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
