/*
 * Copies the level, name and image out of the chosen unit item when it is built.
 */
using Shared.DB.DTO;

namespace Shared.Messages
{
    /// <summary>
    /// The user has chosen another organisational unit.
    /// </summary>
    public class GTPersonalSettingsChanged
    {
        public GTPersonalSettingsChanged(GTTreeViewUnitItemDto unit)
        {
            // A null item or null unit gives level 0, with the name and image left null.
            Level = unit?.Unit?.Level ?? 0;
            DisplayName = unit?.Unit?.TxtUnitName;
            Image = unit?.Unit?.UnitImage;
        }

        public int Level { get; }

        public string DisplayName { get; }

        public string Image { get; }
    }
}
