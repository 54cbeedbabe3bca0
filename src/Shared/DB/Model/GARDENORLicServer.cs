/*
 * Entity row for a license-server record; equality and hashing rest on the Id key alone, so two
 * new instances that still hold the default Id of 0 count as equal. SetToDefault resets every
 * other column in place.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Shared.Enums.ELROTRA;

namespace Shared.DB.Model
{
    /// <summary>
    /// Mapped to TblGARDENORLicServer; MainServers is capped at 4000 characters by the StringLength
    /// attribute.
    /// </summary>
    [Table("TblGARDENORLicServer")]
    public sealed class GARDENORLicServer
    {
        public GTYesNo Active { get; set; }

        public string Comment { get; set; }

        [Key]
        public long Id { get; set; }

        [StringLength(4000)]
        public string MainServers { get; set; }

        public long SystemEnvId { get; set; }

        public override bool Equals(object obj)
        {
            GARDENORLicServer server = obj as GARDENORLicServer;
            if (server == null)
            {
                return false;
            }
            return (this.Id == server.Id);
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }


        /// <summary>
        /// Leaves Id untouched and returns the same instance, so it can be chained, as in new
        /// GARDENORLicServer().SetToDefault(), which gives Active No, empty texts and SystemEnvId
        /// 1.
        /// </summary>
        public GARDENORLicServer SetToDefault()
        {
            this.Active = GTYesNo.No;
            this.Comment = string.Empty;
            this.MainServers = string.Empty;
            this.SystemEnvId = 1L;
            return this;
        }
    }
}
