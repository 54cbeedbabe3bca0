/*
 * Entity row recording that a user uses an access group under a given usage type; GroupId and
 * UserId may both be null.
 */
using Shared.DB.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblAccessGroupUsage")]
    public sealed class GTAccessGroupUsageEntity
    {
        public long? GroupId { get; set; }

        [Key]
        public long IntId { get; set; }

        public GTAccessGroupType UsageType { get; set; }

        public long? UserId { get; set; }

        /// <summary>
        /// Equality and the hash rest on IntId alone, so rows with matching GroupId, UserId and
        /// UsageType still differ unless their keys match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var usage = obj as GTAccessGroupUsageEntity;
            if (usage == null) return false;
            return this.IntId == usage.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
