using System.Collections.Generic;
using Shared.DB.DTO;

namespace Shared
{
    /// <summary>
    /// The chain of organisational units chosen, one a level (GTUnitDto.Level), from the root down.
    /// </summary>
    public class GTCurrentUnits : List<GTTreeViewUnitItemDto>
    {
        /// <summary>
        /// Puts the unit at its level; the units below the level it replaces are dropped, since
        /// they belonged to the unit it replaces.
        /// </summary>
        public void AddOrReplace(GTTreeViewUnitItemDto unit)
        {
            var level = unit?.Unit?.Level ?? Count;
            if (level < 0 || level >= Count)
            {
                Add(unit);
                return;
            }

            RemoveRange(level, Count - level);
            Add(unit);
        }

        public void AddOrReplace(IEnumerable<GTTreeViewUnitItemDto> units)
        {
            foreach (var unit in units)
            {
                AddOrReplace(unit);
            }
        }

        public void ClearUnits() => Clear();
    }
}
