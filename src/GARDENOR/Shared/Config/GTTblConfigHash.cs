/*
 * Maps rows of table TblConfigHash, each pairing a File entry with its Hash, keyed by Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GARDENOR.Shared.Config
{
    [Table("TblConfigHash")]
    public class GTTblConfigHash
    {
        [StringLength(100)]
        public string File { get; set; }
        /// <summary>
        /// Hash holds at most 36 characters.
        /// </summary>
        [StringLength(36)]
        public string Hash { get; set; }
        [Key]
        public long Id { get; set; }
    }
}
