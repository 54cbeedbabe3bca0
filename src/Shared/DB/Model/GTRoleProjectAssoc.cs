/*
 * Entity row associating a role id with a project, where the project is given by ProjectId
 * together with ProjectType; equality and hashing use the Id key only, so duplicate role-project
 * pairs remain separate rows.
 */
using GARDENOR.Shared.DApp.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblRoleProjectAssoc")]
    public sealed class GTRoleProjectAssoc
    {
        [Key]
        public long Id { get; set; }

        public long ProjectId { get; set; }

        public JalleMexType ProjectType { get; set; }

        public long RoleId { get; set; }

        public override bool Equals(object obj)
        {
            var assoc = obj as GTRoleProjectAssoc;
            if (assoc == null) return false;
            return this.Id == assoc.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
