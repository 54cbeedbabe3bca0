/*
 * Maps one row of the TblInvProteinLib table. SetProps copies LibPath, Active and ProteinLibType
 * from a GTTblInvProteinLibDto and leaves Id, OriginalId, UsageId and UsageType untouched. Equals
 * and GetHashCode both rest on Id alone.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System.Dto;
using Shared.DB.Enums;

namespace Shared.DB.Model
{
    [Table("TblInvProteinLib")]
    public class GTTblInvProteinLib
        : IGTInvLibEntity
    {
        public bool Active { get; set; }
        [Key]
        public long Id { get; set; }
        public string LibPath { get; set; }
        public long? OriginalId { get; set; }
        public GTInvLibType ProteinLibType { get; set; }
        public long UsageId { get; set; }
        public GTUsageType UsageType { get; set; }

        public void SetProps(IGTInvLibDto dto)
        {
            // If dto is null or is not a GTTblInvProteinLibDto, the method returns and no field is
            // changed.
            if (!(dto is GTTblInvProteinLibDto ppDto))
                return;

            this.LibPath = ppDto.LibPath;
            this.Active = ppDto.Active;
            this.ProteinLibType= ppDto.ProteinLibType;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GTTblInvProteinLib other))
                return false;

            // Only Id counts, so a changed Active or LibPath does not make two entities with the
            // same Id unequal.
            return this.Id == other.Id;
        }

        // override object.GetHashCode
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
