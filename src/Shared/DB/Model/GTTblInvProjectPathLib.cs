/*
 * Maps one row of the TblInvProjectPathLib table. SetProps copies LibPath, PathType and PathName
 * from a GTTblInvProjectPathLibDto and keeps Id, OriginalId and the usage fields as they were.
 * Equality and hashing use only Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System.Dto;
using Shared.DB.Enums;

namespace Shared.DB.Model
{
    [Table("TblInvProjectPathLib")]
    public class GTTblInvProjectPathLib
        : IGTInvLibEntity
    {
        [Key]
        public long Id { get; set; }
        public string LibPath { get; set; }
        public long? OriginalId { get; set; }
        public string PathName { get; set; }
        public GTInvLibType PathType { get; set; }
        public long UsageId { get; set; }
        public GTUsageType UsageType { get; set; }

        public void SetProps(IGTInvLibDto dto)
        {
            // A null dto or a DTO of another type is ignored silently, so the entity keeps its
            // previous values.
            if (!(dto is GTTblInvProjectPathLibDto ppDto))
                return;

            this.LibPath = ppDto.LibPath;
            this.PathType= ppDto.PathType;
            this.PathName = ppDto.PathName;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GTTblInvProjectPathLib other))
                return false;

            // Matches GetHashCode, which also uses only Id, so the entity works as a set or
            // dictionary key as long as Id does not change after insertion.
            return this.Id == other.Id;
        }

        // override object.GetHashCode
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
