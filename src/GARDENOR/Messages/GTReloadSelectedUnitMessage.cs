/*
 * Wraps a GTUnitDto as ChangedUnit and stores it as given, with no null check.
 */
using Shared.DB.DTO;

namespace GARDENOR.Messages;

public class GTReloadSelectedUnitMessage
{
    public GTReloadSelectedUnitMessage(GTUnitDto unit)
    {
        ChangedUnit = unit;
    }

    public GTUnitDto ChangedUnit { get; set; }
}
