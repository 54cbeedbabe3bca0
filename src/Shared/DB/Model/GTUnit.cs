/*
 * Entity row for a unit with name, comment, config path, a UnitTyp string and a ChildTyps string,
 * optionally bound to a system environment id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using Shared.Enums.ELROTRA;

namespace Shared.DB.Model
{
    [Table("TblUnit")]
    public sealed class GTUnit
    {
        public GTYesNo BlnLocked { get; set; }

        /// <summary>
        /// Both type fields are free strings; this class does not check their format.
        /// </summary>
        public string ChildTyps { get; set; }

        [Key]
        public long IntId { get; set; }

        public long? IntSysEnvId { get; set; }

        public string TxtComment { get; set; }

        public string TxtConfigPath { get; set; }

        public string TxtUnitName { get; set; }

        public string UnitTyp { get; set; }

        /// <summary>
        /// Identity is IntId only, so a renamed or retyped copy of a unit still equals the instance
        /// it came from.
        /// </summary>
        public override bool Equals(object obj)
        {
            var unit = obj as GTUnit;
            if (unit == null) return false;
            return this.IntId == unit.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
