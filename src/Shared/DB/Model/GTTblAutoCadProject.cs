using App_AutoCad.DApp.AutoCad.Enums;
using Database.Model.Templates.System;
using Shared.DApp;
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to table TblAutoCadProject; further members come from the aspect applied here.
    /// </summary>
    [Table("TblAutoCadProject")]
    [GTAcadProjectAspect]
    public sealed class GTTblAutoCadProject : IGTAcadProject
    {


        #region Constructors

        /// <summary>
        /// Domain Model constructor
        /// </summary>
        public GTTblAutoCadProject() : base()
        {

        }

        #endregion


        [Column("Hidden")]
        public GTYesNo IsHidden { get; set; }

        [Column("Locked")]
        public GTYesNo IsLocked { get; set; }


        [Column("Id")]
        [Key]
        public long ProjectId { get; set; }

        [Column("Name")]
        public string ProjectName { get; set; }

        #region Overrides

        /// <summary>
        /// Equatable
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var lvItem = obj as IGTAcadProject;
            if (lvItem == null)
                return false;

            // Equality compares only the project id, so any IGTAcadProject with the same id counts
            // as equal, even when it is not this entity type.
            return this.ProjectId == lvItem.ProjectId;
        }

        /// <summary>
        /// Hash func
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hash uses the same id as Equals, so an entity whose id changes after going into a
            // set or dictionary key can no longer be found there.
            return this.ProjectId.GetHashCode();
        }




        #endregion
    }
}
