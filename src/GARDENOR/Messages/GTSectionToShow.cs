/*
 * Immutable message pairing a section id with a GTAccessGroupType. Both values are set by the
 * constructor and are read-only afterwards.
 */
using Shared.DB.Enums;
namespace GARDENOR.Messages;

public class GTSectionToShow
{
	public GTSectionToShow(long sectionToShowWithId, GTAccessGroupType groupType)
	{
		SectionToShowWithId = sectionToShowWithId;
		AccessGroupType = groupType;
	}

	public GTAccessGroupType AccessGroupType { get; }
	public long SectionToShowWithId { get; }
}
