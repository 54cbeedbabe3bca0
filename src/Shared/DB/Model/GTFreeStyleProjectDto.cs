/*
 * Transfer object for a free-style project that extends GTGenericProjectDto and lays its own
 * column-style names over base members.
 */
using GARDENOR.Shared.DB.DTO;
using Shared.Enums.ELROTRA;

namespace Shared.DB.Model
{
    public class GTFreeStyleProjectDto : GTGenericProjectDto
    {
        public string CommandArgs { get; set; }

        public string Comment { get; set; }

        public string CustomImage { get; set; }

        public string DataDir { get; set; }

        public string Executable { get; set; }

        /// <summary>
        /// Hidden, IntId and Locked hold no storage of their own: they read and write the base
        /// IsHidden, ProjectId and IsLocked, so setting one name changes both views.
        /// </summary>
        public GTYesNo Hidden { get => IsHidden; set => IsHidden = value; }

        public long IntId { get => ProjectId; set => ProjectId = value; }

        public GTYesNo Locked { get => IsLocked; set => IsLocked = value; }

        public string ProjectDir { get; set; }

        public int SortPos { get; set; }

        public GTYesNo UseProjectGroup { get; set; }

        public string WorkingDir { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy of every field, inherited ones included.
        /// </summary>
        public override object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
