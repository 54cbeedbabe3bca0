/*
 * Entity row for a named computer with a locked flag, a comment and an optional computer group id;
 * equality and hashing both use only IntComputerId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Shared.Enums.ELROTRA;

namespace Shared.DB.Model
{
    [Table("TblCOMPUTER")]
    public sealed class GTComputerEntity
    {
        public GTYesNo BlnLocked { get; set; }

        public long? IntComputerGroupId { get; set; }

        [Key]
        public long IntComputerId { get; set; }

        public string TxtComment { get; set; }

        public string TxtComputerName { get; set; }


        /// <summary>
        /// A null or non-computer argument yields false; two new instances whose key is still the
        /// default 0 compare equal even if their names differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            var computer = obj as GTComputerEntity;
            if (computer == null) return false;

            return this.IntComputerId == computer.IntComputerId;
        }

        public override int GetHashCode()
        {
            return this.IntComputerId.GetHashCode();
        }
    }
}
