/*
 * Pairs a GTInvLibType with an optional usage id; a null usage id is stored as given.
 */
using App_Inventor.DApp.Inventor.Enums;
namespace GARDENOR.Messages;

public class GTInvLibReloadMessage
{
	public GTInvLibReloadMessage(GTInvLibType libType, long? usageId)
	{
		LibType = libType;
		UsageId = usageId;
	}

	public GTInvLibType LibType { get; set; }
	public long? UsageId { get; set; }
}
