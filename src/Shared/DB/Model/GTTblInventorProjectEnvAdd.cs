/*
 * Maps rows of TblInventorProjectEnvAdd, each a Param and ParamValue pair that may belong to a
 * project through ProjectId, with identity given by ProjectEnvAddId alone.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblInventorProjectEnvAdd")]
    public sealed class GTTblInventorProjectEnvAdd
    {
        #region Enums
        #endregion


        #region Private Properties
        #endregion


        #region Properties
        public string Param { get; set; }


        public string ParamValue { get; set; }


        [Key]
        public long ProjectEnvAddId { get; set; }


        /// <summary>
        /// Nullable, so a row may belong to no project.
        /// </summary>
        public long? ProjectId { get; set; }

        #endregion


        #region Methods
        public override bool Equals(object obj)
        {
            // The class is sealed, so only another row of this exact type can compare equal.
            GTTblInventorProjectEnvAdd o = obj as GTTblInventorProjectEnvAdd;
            if (o == null) return false;
            return ProjectEnvAddId == o.ProjectEnvAddId;
        }

        public override int GetHashCode()
        {
            return ProjectEnvAddId.GetHashCode();
        }
        #endregion
    }
}
