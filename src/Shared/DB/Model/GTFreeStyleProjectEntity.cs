/*
 * Entity row for a free-style project: executable, command arguments, working, data and project
 * directories, custom image, display and project names, sort position and yes/no flags for hidden,
 * locked and project-group use.
 */
using GARDENOR.Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
   [Table("TblFreeStyleProject")]
    public sealed class GTFreeStyleProjectEntity
    {
        public string CommandArgs { get; set; }

        public string Comment { get; set; }

        public string CustomImage { get; set; }

        public string DataDir { get; set; }

        public string DisplayName { get; set; }

        public string Executable { get; set; }

        public GTYesNo Hidden { get; set; }

        [Key]
        public long IntId { get; set; }

        public GTYesNo Locked { get; set; }

        public string ProjectDir { get; set; }

        public string ProjectName { get; set; }

        public int SortPos { get; set; }

        public GTYesNo UseProjectGroup { get; set; }

        public string WorkingDir { get; set; }

        /// <summary>
        /// Identity is the IntId key alone, the same value that GTFreeStyleProjectDto exposes as
        /// IntId over its base ProjectId, so rows with identical paths or names stay distinct.
        /// </summary>
        public override bool Equals(object obj)
        {
            var project = obj as GTFreeStyleProjectEntity;
            if (project == null) return false;
            return this.IntId == project.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
