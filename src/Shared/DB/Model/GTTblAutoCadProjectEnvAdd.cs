/*
 * Maps a row of the TblAutoCadProjectEnvAdd table that holds one named parameter and its value,
 * keyed by ProjectEnvAddId. ProjectId optionally links the row to a project. Equality and hashing
 * use the key alone.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblAutoCadProjectEnvAdd")]
    public sealed class GTTblAutoCadProjectEnvAdd
    {
        #region Constructors

        /// <summary>
        /// Domain Model constructor
        /// </summary>
        public GTTblAutoCadProjectEnvAdd() : base()
        {

        }

        #endregion







        public string Param { get; set; }

        public string ParamValue { get; set; }

        [Key]
        public long ProjectEnvAddId { get; set; }

        /// <summary>
        /// Nullable, so a row may exist without any project reference.
        /// </summary>
        public long? ProjectId { get; set; }


        #region Overrides

        /// <summary>
        /// Equatable
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Unlike the project class, only objects of this exact type can compare equal.
            var lvItem = obj as GTTblAutoCadProjectEnvAdd;
            if (lvItem == null)
                return false;

            // Two rows with ProjectEnvAddId 3 are equal even if their Param, ParamValue or
            // ProjectId differ.
            return this.ProjectEnvAddId == lvItem.ProjectEnvAddId;
        }

        /// <summary>
        /// Hash func
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return this.ProjectEnvAddId.GetHashCode();
        }




        #endregion
    }
}
