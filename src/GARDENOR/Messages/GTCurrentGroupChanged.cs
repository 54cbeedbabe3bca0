/*
 * Immutable message carrying a group id that is fixed at construction.
 */
namespace GARDENOR.Messages;

public class GTCurrentGroupChanged
{
	public GTCurrentGroupChanged(long groupId)
	{
		GroupId = groupId;
	}

	public long GroupId { get; }
}
