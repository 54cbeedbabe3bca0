/*
 * Entity row placing a project, named by PrjId together with its PrjType, into a custom project
 * group at position Pos; equality and hashing use only IntId.
 */
using GARDENOR.Shared.DApp.Generic;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblCustomProjectGroupAggregation")]
    public sealed class GTCustomProjectGroupAssocEntity
    {
        public long CpgId { get; set; } //  Project Group ID

        [Key]
        public long IntId { get; set; }


        /// <summary>
        /// Ordering value within the group; this class sets no range on it and does not keep it
        /// unique.
        /// </summary>
        public int Pos { get; set; }

        public long PrjId { get; set; } // Project ID

        public JalleMexType PrjType { get; set; }    // Project Type

        public override bool Equals(object obj)
        {
            var entity = obj as GTCustomProjectGroupAssocEntity;
            if (entity == null) return false;
            return this.IntId == entity.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
