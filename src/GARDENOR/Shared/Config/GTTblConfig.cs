/*
 * Maps rows of table TblConfig to key/value setting pairs identified by Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace GARDENOR.Shared.Config
{
    [Table("TblConfig")]
    public class GTTblConfig
    {
        [Key]
        public long Id { get; set; }
        /// <summary>
        /// Key and Value each allow at most 255 characters.
        /// </summary>
        [StringLength(255)]
        public string Key { get; set; }
        [StringLength(255)]
        public string Value { get; set; }
    }
}
