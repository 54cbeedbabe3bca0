/*
 * Maps one row of the TblInvContentCenterLib table. SetProps copies LibFile, AttachName,
 * ServerName and ReadOnly from a matching DTO and leaves Id, OriginalId, UsageId and UsageType
 * unchanged. Equality and the hash code depend on Id alone.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System.Dto;
using Shared.DB.Enums;
using Shared.DB.Model;

namespace Shared.DB.Model
{
    [Table("TblInvContentCenterLib")]
    public class GTTblInvContentCenterLib
        : IGTInvLibEntity
    {
        public string AttachName { get; set; }
        [Key]
        public long Id { get; set; }
        public string LibFile { get; set; }
        public long? OriginalId { get; set; }
        public bool ReadOnly { get; set; }
        public string ServerName { get; set; }
        public long UsageId { get; set; }
        public GTUsageType UsageType { get; set; }

        public void SetProps(IGTInvLibDto dto)
        {
            // A null dto or a DTO of any other type fails the pattern test, so the method returns
            // without changing the entity.
            if (!(dto is GTTblInvContentCenterLibDto ccLibDto))
                return;

            this.LibFile = ccLibDto.LibFile;
            this.AttachName = ccLibDto.AttachName;
            this.ServerName = ccLibDto.ServerName;
            this.ReadOnly = ccLibDto.ReadOnly;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GTTblInvContentCenterLib other))
                return false;

            // Only Id is compared, so two unsaved entities that both still have Id 0 are equal
            // even when all their other fields differ.
            return this.Id == other.Id;
        }

        // override object.GetHashCode
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
