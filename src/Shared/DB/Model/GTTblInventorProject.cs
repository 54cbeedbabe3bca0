/*
 * Maps rows of TblInventorProject to a project entity whose identity is the ProjectId key alone.
 * Equals accepts any IGTInvProject, so an instance of another implementation with the same key
 * counts as equal, and GetHashCode hashes that same key so hash-based collections stay consistent
 * with Equals.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Shared.Enums.ELROTRA;
using Shared.DApp;
using Database.Model.Templates.System;

namespace Shared.DB.Model
{
    [Table("TblInventorProject")]
    [GTInvProjectAspect]
    public sealed class GTTblInventorProject : IGTInvProject
    {
        #region Properties

        [Column("Hidden")]
        public GTYesNo IsHidden { get; set; }

        [Column("Locked")]
        public GTYesNo IsLocked { get; set; }

        /// <summary>
        /// Equals and GetHashCode both depend on this key, so changing it while the object sits in
        /// a hash set or dictionary makes it unfindable there.
        /// </summary>
        [Column("Id")]
        [Key]
        public long ProjectId { get; set; }

        [Column("Name")]
        public string ProjectName { get; set; }
        #endregion


        #region Methods
        public override bool Equals(object obj)
        {
            // A null argument or an object that is not an IGTInvProject gives null here, so the
            // result is false rather than an exception.
            IGTInvProject o = obj as IGTInvProject;
            if (o == null) return false;
            return ProjectId == o.ProjectId;
        }

        public override int GetHashCode()
        {
            return ProjectId.GetHashCode();
        }
        #endregion


        #region Constructors
        public GTTblInventorProject() { }
        #endregion


        #region IGTInvProject
        public string ProjectImage { get; set; }


        public int SortPos { get; set; }


        public GTYesNo Pdm { get; set; }


        public string ProjectDir { get; set; }


        public GTYesNo UseGroups { get; set; }


        public GTYesNo UseReadOnlyMode { get; set; }


        public App_Inventor.DApp.Inventor.Enums.GTInventorVersion Version { get; set; }


        public string StartupFolder { get; set; }


        public short? SyncBeforeProjectStart { get; set; }


        public int? UseExternStart { get; set; }


        public string DisplayName { get; set; }


        public string ExternStartCmd { get; set; }


        public string DataDir { get; set; }


        public string Comment { get; set; }


        public string ContentCenterDir { get; set; }


        public string ExternStartCmdArgs { get; set; }


        public App_Inventor.DApp.Inventor.Enums.GTInventorLang Lang { get; set; }


        public short? FilterLang { get; set; }


        public string InstallDir { get; set; }
        #endregion

        /// <summary>
        /// MemberwiseClone makes a shallow copy: value fields are duplicated, while reference-typed
        /// members are shared by the original and the clone.
        /// </summary>
        object ICloneable.Clone() => MemberwiseClone();
    }
}
