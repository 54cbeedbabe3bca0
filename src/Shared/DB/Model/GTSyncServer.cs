/*
 * Entity row describing a sync server: its server name, path, REST base, sync type and comment,
 * and a config file held as raw bytes together with its file name.
 */
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Shared.DB.Model
{
    [Table("TblSYNCSERVER")]
    public sealed class GTSyncServer
    {
        /// <summary>
        /// Active and CheckSumValidate are nullable shorts and IsMain an int rather than GTYesNo,
        /// so callers read their numeric values themselves.
        /// </summary>
        public short? Active { get; set; }

        public short? CheckSumValidate { get; set; }

        [Key]
        public long IntId { get; set; }

        public int IsMain { get; set; }

        public string RestBase { get; set; }

        public GTSyncType SyncType { get; set; }

        public string TxtComment { get; set; }

        public string TxtPath { get; set; }

        public string TxtServername { get; set; }

        public string ConfigFileName { get; set; }

        public byte[] ConfigFile { get; set; }



        /// <summary>
        /// Identity and hash rest on IntId; the ConfigFile bytes and every other column take no
        /// part.
        /// </summary>
        public override bool Equals(object obj)
        {
            var server = obj as GTSyncServer;
            if (server == null) return false;
            return this.IntId == server.IntId;
        }

        public override int GetHashCode()
        {
            return this.IntId.GetHashCode();
        }

    }


}
