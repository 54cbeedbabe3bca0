/*
 * Maps one row of TblSolidWorksProjectEnvAdd as a Param and ParamValue pair linked to a project
 * through ProjectId, with equality and hashing based only on its own key ProjectEnvAddId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblSolidWorksProjectEnvAdd")]
    public sealed class GTTblSolidWorksProjectEnvAdd
    {
        public string Param { get; set; }
        public string ParamValue { get; set; }

        [Key]
        public long ProjectEnvAddId { get; set; }
        /// <summary>
        /// Nullable, so a row need not belong to any project.
        /// </summary>
        public long? ProjectId { get; set; }


        /// <summary>
        /// equal
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (!(obj is GTTblSolidWorksProjectEnvAdd)) return false;
            GTTblSolidWorksProjectEnvAdd CompareTo = ((GTTblSolidWorksProjectEnvAdd)obj);
            // Only the keys count: two rows with id 3 are equal even if Param or ProjectId differ,
            // and null fails the type test.
            return (ProjectEnvAddId == CompareTo.ProjectEnvAddId);
        } /* end Equals */
        /// <summary>
        /// gethashcode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Uses the same key as Equals, so equal rows share a hash.
            return (ProjectEnvAddId.GetHashCode());
        } /* end GetHashCode */
    }
}
