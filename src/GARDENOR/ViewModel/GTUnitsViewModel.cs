/*
 * Holds the unlocked root units whose group includes the user, sorted by name, and picks the
 * current unit, preferring the one used last.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace GARDENOR.ViewModel
{
    public class GTUnitsViewModel : ObservableCollection<global::Shared.DB.DTO.GTTreeViewUnitItemDto>
    {
        public global::Shared.DB.DTO.GTTreeViewUnitItemDto CurrentUnit { get; set; }

        public GTUnitsViewModel() {
            Fetch();
        }

        #region methods

        internal void Fetch() {
            Clear();
            // Id of the first stored last-used unit, or the default of its type when none is
            // stored; it is matched against IntId below.
            var oldUnit = Shared.Config.GTConfigDb.Instance.LastUsedUnit().Select(x => x.UnitId).
                FirstOrDefault();
            var currentUnits = Shared.DB.GTDataBase.GetInstance().GetAllRootUnits().Where(u => u.Unit.BlnLocked != global::Shared.Enums.ELROTRA.GTYesNo.Yes).Where(x => x.Unit.UserIsInGroup()).OrderBy(x => x.Unit.TxtUnitName).
                ToList();

            foreach (var unit in currentUnits) {
                unit.Unit.Level = 0;
                Add(unit);
            }

            // Ids 3 and 7 with a last-used id of 5 fall back to the first unit by name; with no
            // units, an existing CurrentUnit is kept.
            if (currentUnits.Count > 0)
                CurrentUnit = currentUnits.Find(x => x.IntId == oldUnit) ?? currentUnits[0];
            else if (CurrentUnit == null) {
                CurrentUnit = new global::Shared.DB.DTO.GTTreeViewUnitItemDto();
            }

            // With exactly one unit and nothing selected globally yet, that unit is selected and
            // saved as last used.
            if (currentUnits.Count == 1 && global::Shared.GTAbstractGlobals.CurrentUnits.Count == 0) {
                global::Shared.GTAbstractGlobals.CurrentUnits.AddOrReplace(CurrentUnit);
                GARDENOR.Shared.Config.GTConfigDb.Instance.SaveLastUsedUnit(global::Shared.GTAbstractGlobals
                    .CurrentUnits);
            }
        }

        #endregion methods
    }
}
