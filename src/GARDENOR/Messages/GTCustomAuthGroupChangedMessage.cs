/*
 * Carries an old group id and a role id; both can still be reassigned after construction.
 */
namespace GARDENOR.Messages;

public class GTCustomAuthGroupChangedMessage
{
	public GTCustomAuthGroupChangedMessage(long oldGroupId, long roleId)
	{
		OldGroupId = oldGroupId;
		RoleId = roleId;
	}

	public long OldGroupId { get; set; }
	public long RoleId { get; set; }
}
