/*
 * Entity row tying a GTSyncServer to a GTTblSystemEnv through object references rather than ids,
 * with an optional Position and an active flag.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Shared.Enums.ELROTRA;

namespace Shared.DB.Model
{
    [Table("TblSYNCSERVERENVRELATION")]
    public sealed class GTSyncServerEnvRelationEntity
    {
        public GTYesNo Active { get; set; }

        public GTTblSystemEnv Env { get; set; }

        [Key]
        public long IntId { get; set; }

        public int? Position { get; set; }

        public GTSyncServer SyncServer { get; set; }

        /// <summary>
        /// The null check and the key comparison form one expression; a null or foreign argument
        /// yields false, and the referenced server and environment are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            GTSyncServerEnvRelationEntity relation = obj as GTSyncServerEnvRelationEntity;
            return ((relation != null) && (this.IntId == relation.IntId));
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }
    }
}
