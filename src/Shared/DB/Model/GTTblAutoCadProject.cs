/*
 * Maps a row of the TblAutoCadProject table, keeping the key, name, hidden and locked columns as
 * ordinary auto-properties on this class. Every other IGTAcadProject member is forwarded to a
 * private GTAcadProjectAspect object that each instance builds as it is created. Equality and
 * hashing look only at ProjectId, so two instances with the same key count as the same project
 * whatever their other values. Cloning is handed to the aspect as well.
 */
using App_AutoCad.DApp.AutoCad.Enums;
using Database.Model.Templates.System;
using Shared.DApp;
using Shared.Enums.ELROTRA;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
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


        /// <summary>
        /// Hidden and locked flags use the GTYesNo type rather than bool.
        /// </summary>
        [Column("Hidden")]
        public GTYesNo IsHidden { get; set; }

        [Column("Locked")]
        public GTYesNo IsLocked { get; set; }


        /// <summary>
        /// The primary key; Equals and GetHashCode depend on it alone, so changing it on an object
        /// held in a hash set or dictionary makes that object unfindable.
        /// </summary>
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
            // Any IGTAcadProject is accepted, not only this class, so another implementation with
            // the same ProjectId compares equal.
            var lvItem = obj as IGTAcadProject;
            if (lvItem == null)
                return false;

            // For example, projects with ProjectId 7 named "A" and "B" are equal, because names,
            // flags and aspect values are ignored.
            return this.ProjectId == lvItem.ProjectId;
        }

        /// <summary>
        /// Hash func
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same single field that Equals compares, so equal objects always get equal
            // hash codes.
            return this.ProjectId.GetHashCode();
        }




        #endregion

        /// <summary>
        /// Holds the values of the IGTAcadProject members below; created in the constructor.
        /// </summary>
        [NonSerialized]
        private readonly GTAcadProjectAspect aspect = CreateAspect();

        /// <summary>
        /// Static so it can run in a field initializer; the aspect is initialized before it is
        /// stored, so no property forward ever reaches an unprepared aspect.
        /// </summary>
        private static GTAcadProjectAspect CreateAspect()
        {
            var aspect = new GTAcadProjectAspect();
            aspect.RuntimeInitializeInstance();
            return aspect;
        }

        /// <summary>
        /// From here to DisplayName each property only reads and writes the matching aspect member
        /// and keeps no value on this class.
        /// </summary>
        public GTAutoCadAppId AppId
        {
            get => aspect.AppId;
            set => aspect.AppId = value;
        }

        public string Comment
        {
            get => aspect.Comment;
            set => aspect.Comment = value;
        }

        public string DataDir
        {
            get => aspect.DataDir;
            set => aspect.DataDir = value;
        }

        public string ExternStartCmd
        {
            get => aspect.ExternStartCmd;
            set => aspect.ExternStartCmd = value;
        }

        public string ExternStartCmdArgs
        {
            get => aspect.ExternStartCmdArgs;
            set => aspect.ExternStartCmdArgs = value;
        }

        public string InstallDir
        {
            get => aspect.InstallDir;
            set => aspect.InstallDir = value;
        }

        public string ProjectDir
        {
            get => aspect.ProjectDir;
            set => aspect.ProjectDir = value;
        }

        public string ProjectImage
        {
            get => aspect.ProjectImage;
            set => aspect.ProjectImage = value;
        }

        public int SortPos
        {
            get => aspect.SortPos;
            set => aspect.SortPos = value;
        }

        public string StartupFolder
        {
            get => aspect.StartupFolder;
            set => aspect.StartupFolder = value;
        }

        public GTYesNo SyncBeforeProjectStart
        {
            get => aspect.SyncBeforeProjectStart;
            set => aspect.SyncBeforeProjectStart = value;
        }

        public int? UseExternStart
        {
            get => aspect.UseExternStart;
            set => aspect.UseExternStart = value;
        }

        public GTYesNo UseGroups
        {
            get => aspect.UseGroups;
            set => aspect.UseGroups = value;
        }

        public GTAutoCadVersion Version
        {
            get => aspect.Version;
            set => aspect.Version = value;
        }

        public string DisplayName
        {
            get => aspect.DisplayName;
            set => aspect.DisplayName = value;
        }

        /// <summary>
        /// Explicit interface member: the result comes entirely from the aspect's own Clone, so its
        /// type and content are the aspect's, and the four column properties stored directly on
        /// this class are not passed to it.
        /// </summary>
        object ICloneable.Clone() => ((ICloneable)aspect).Clone();
    }
}
