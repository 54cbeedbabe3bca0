/*
 * Unmapped copy of GTRoleRightAssoc's columns that compares by reference, not by Id.
 */
namespace Shared.DB.Model
{
    public class GTRoleRightDto
    {
        public long Id { get; set; }

        public long RightId { get; set; }

        public long RoleId { get; set; }

        public bool TxtValue { get; set; }
    }
}
