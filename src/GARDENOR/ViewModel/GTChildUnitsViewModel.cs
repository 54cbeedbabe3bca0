/*
 * Holds the visible child units of one parent and reloads them on construction. Fetch clears the
 * list, keeps the children the user's group may see that are not locked, sorts them by name,
 * stamps each with Level, then picks CurrentUnit and registers it in the global current units.
 */
using System.Collections.ObjectModel;
using System.Linq;

using GARDENOR.Shared.Config;
using GARDENOR.Shared.DB;

using Shared;
using Shared.DB.DTO;
using Shared.Enums.ELROTRA;

// ReSharper disable PossibleMultipleEnumeration
// ReSharper disable ParameterTypeCanBeEnumerable.Global

namespace GARDENOR.ViewModel;

public class GTChildUnitsViewModel : ObservableCollection<GTTreeViewUnitItemDto>
{
	private readonly long _parentId;

	public GTTreeViewUnitItemDto CurrentUnit { get; set; }

	public int Level { get; }

	public GTChildUnitsViewModel(long parentId, int level)
	{
		_parentId = parentId;
		Level = level;
		Fetch();
	}

	internal void Fetch()
	{
		long oldUnit;

		Clear();

		try
		{
			// The last-used unit at this Level becomes the preferred selection; a missing entry at
			// that index gives -1, which matches no unit.
			oldUnit = GTConfigDb.Instance.LastUsedUnit().Select(x => x.UnitId).ToList()[Level];
		}
		catch
		{
			oldUnit = -1;
		}

		var lstUnits = GTDataBase.GetInstance().GetChildUnits(_parentId);

		foreach (var unit in lstUnits.Where(x => x.Unit.UserIsInGroup() && !(x.Unit.BlnLocked == GTYesNo.Yes)).OrderBy(x => x.Unit.TxtUnitName))
		{
			unit.Unit.Level = Level;
			Add(unit);
		}

		try
		{
			try
			{
				CurrentUnit = (this).First(x => x.IntId == oldUnit);
			}
			catch
			{
				// With no units this throws, and the outer catch leaves CurrentUnit null.
				CurrentUnit = this[0];
			}
			GTAbstractGlobals.CurrentUnits.AddOrReplace(CurrentUnit);
		}
		catch
		{
			CurrentUnit = null;
		}
	}
}
