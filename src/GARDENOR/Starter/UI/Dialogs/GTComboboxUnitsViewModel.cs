/*
 * Lists the child units of one ancestor unit at one level of a chain of unit choices, and reports
 * the user's pick for that level through the callback. Fetch loads the children sorted by name and
 * keeps those whose unit passes UserIsInGroup and is not locked. It tags each kept unit with this
 * level and preselects the one matching the global current unit at the same level, or else the
 * first one. The callback fires only after Fetch has finished, so this preselection is not
 * reported.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GARDENOR.Shared.DB;
using PostSharp.Patterns.Model;
using Shared;
using Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using Shared.ViewModel;

namespace GARDENOR.Starter.UI.Dialogs
{
	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public class GTComboboxUnitsViewModel : GTBindableBaseNoValidation
    {
        private readonly long _ancestorId;
        private readonly Action<int, GTTreeViewUnitItemDto> _callback;
        private readonly int _level;

        private GTTreeViewUnitItemDto _currentItem;

        /// <summary>
        /// The units below ancestorId at one level of the unit choice; the callback hears the
        /// choice of the level.
        /// </summary>
        public GTComboboxUnitsViewModel(long ancestorId, int level, Action<int, GTTreeViewUnitItemDto> callback)
        {
            _ancestorId = ancestorId;
            _level = level;
            _callback = callback;
            Items = new ObservableCollection<GTTreeViewUnitItemDto>();
        }

        public GTTreeViewUnitItemDto CurrentItem
        {
            get => _currentItem;
            set
            {
                // The callback runs only when SetProperty reports a change and Fetch has
                // completed, so the selections made inside Fetch stay silent.
                if (SetProperty(ref _currentItem, value) && _isInit)
                {
                    _callback.Invoke(_level, value);
                }
            }
        }

        public ObservableCollection<GTTreeViewUnitItemDto> Items { get; set; }
        
        private bool _isInit;

        public void Fetch()
        {
            var units = GTDataBase.GetInstance().GetChildUnits(_ancestorId).OrderBy(x => x.Unit.TxtUnitName).ToList();
            // On no children, Fetch returns before _isInit is set, so CurrentItem stays null and
            // later selections never reach the callback.
            if (units.Any() == false) return;

            foreach (var item in units.Where(item => item.Unit.UserIsInGroup() && item.Unit.BlnLocked != GTYesNo.Yes))
            {
                item.Unit.Level = _level;

                Items.Add(item);
                // The count check keeps the index in range: level 2 needs at least three current
                // units. A null list makes the comparison false.
                if (GTAbstractGlobals.CurrentUnits?.Count >= _level + 1 && item.IntId == GTAbstractGlobals.CurrentUnits[_level].IntId)
                {
                    CurrentItem = item;
                }
            }

            if (CurrentItem == null)
            {
                // This falls back to the first filtered unit, or to null when the filter removed
                // every child.
                GTTreeViewUnitItemDto unitItemDto = Items.Count == 0 ? null : Items[0];
                CurrentItem = unitItemDto;
            }

            _isInit = true;
        }
    }
}
