/*
 * Entity row for a computer group that may be tied to a system detail and a system environment
 * through nullable ids.
 */
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblCOMPUTERGROUP")]
    public sealed class GTComputerGroupEntity
    {
        /// <summary>
        /// Nullable here, unlike the plain GTYesNo on GTComputerEntity, so a group row may carry no
        /// locked state at all.
        /// </summary>
        public GTYesNo? BlnLocked { get; set; }

        [Key]
        public long IntComputerGroupId { get; set; }

        public long? IntSystemDetailId { get; set; }

        public long? IntSystemEnvId { get; set; }

        public string TxtComment { get; set; }

        public string TxtComputerGroupName { get; set; }

        /// <summary>
        /// Identity and hash use IntComputerGroupId alone; name, comment, lock state and the linked
        /// ids play no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            var computerGroup = obj as GTComputerGroupEntity;
            if (computerGroup == null) return false;

            return this.IntComputerGroupId == computerGroup.IntComputerGroupId;
        }

        public override int GetHashCode()
        {
            return this.IntComputerGroupId.GetHashCode();
        }
    }
}
