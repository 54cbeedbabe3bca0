/*
 * Unmapped copy of GTRoleProjectAssoc's columns with no Equals or GetHashCode override, so
 * instances compare by reference.
 */
using GARDENOR.Shared.DApp.Generic;

namespace Shared.DB.Model
{
    public class GTRoleProjectDto
    {
        public long Id { get; set; }

        public long ProjectId { get; set; }

        public JalleMexType ProjectType { get; set; }

        public long RoleId { get; set; }
    }
}
