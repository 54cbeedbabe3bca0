namespace Shared.Messages
{
    /// <summary>
    /// Hides the selection of organisational units.
    /// </summary>
    public class GTHideUnitSelectionMsg
    {    }
}
