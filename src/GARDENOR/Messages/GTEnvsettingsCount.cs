/*
 * Immutable message carrying one count, stored without validation.
 */
namespace GARDENOR.Messages;

public class GTEnvsettingsCount
{
	public GTEnvsettingsCount(int count)
	{
		Count = count;
	}

	public int Count { get; }
}
