/*
 * Keeps the app's project groups, which projects belong to each group and the selected group, and
 * announces selection changes through the messenger. Reset runs on the UI thread and rebuilds
 * everything from the database: it loads the group–project associations, then the unlocked groups,
 * then fills one bag per group from those associations. Later calls add projects to groups, check
 * membership or show groups; they only reach groups that the last Reset loaded.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DApp.Generic;
using Shared.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.DB.Model;
using Shared.ViewModel;
using Shared.Threading;
using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public class GTGroupingViewModel : GTBindableBaseNoValidation
    {
        /// <summary>
        /// Keyed by group IntId. Keys are only created in GetProjectsForGroup during Reset.
        /// </summary>
        private readonly ConcurrentDictionary<long, ConcurrentBag<GTCustomProjectGroupAssocEntity>> _projectInGrouping;
        /// <summary>
        /// Loaded once per Reset. Projects added later by AddProjectToStandardGroup go only into
        /// the bags, so SetVisibilityForGroups does not see them.
        /// </summary>
        private List<GTCustomProjectGroupAssocEntity> _projectGroupingAssoc;

        private JalleMexGroupingDto _selectedGroup;

        public GTGroupingViewModel()
        {
            _projectInGrouping = new ConcurrentDictionary<long, ConcurrentBag<GTCustomProjectGroupAssocEntity>>();
            _projectGroupingAssoc = new List<GTCustomProjectGroupAssocEntity>();
            ProjectGrouping = new ObservableCollection<JalleMexGroupingDto>();
            // Once the projects and their groups are known, the selection is announced again: the
            // projects built since it was made learn it, and the start page shows the group's
            // projects. A selected group that is not shown gives way to the first shown one.
            GTMessenger.Register<JalleMexValidationFinished>(this, (_, _) => GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var shown = ProjectGrouping.FirstOrDefault(x => x.ShowInApp);
                // If the selection is hidden and no group is shown, the hidden selection is
                // announced again.
                if (SelectedGroup?.ShowInApp != true && shown != null) SelectedGroup = shown;
                else if (SelectedGroup != null) GTMessenger.Send(new GTGroupingSelectionChanged(SelectedGroup.IntId));
            }));
        }

        public ObservableCollection<JalleMexGroupingDto> ProjectGrouping { get; set; }

        public JalleMexGroupingDto SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                // The message below goes out on every non-null assignment, even when the same
                // group is assigned again.
                SetProperty(ref _selectedGroup, value);

                if (value != null)
                    GTMessenger.Send(new GTGroupingSelectionChanged(value.IntId));
            }
        }

        public void AddProjectToStandardGroup(long pId, JalleMexGrouping grouping, JalleMexType pType)
        {
            try
            {
                // First throws when no loaded group has this type; the catch then turns the whole
                // call into a no-op.
                var group = ProjectGrouping.First(x => x.GroupType == grouping);
                // Groups come only from Reset, which skips locked ones, so this normally sets
                // true.
                group.ShowInApp = !group.Locked;

                // Duplicates are checked by PrjId only. If project 5 of another type is already in
                // the bag, project 5 of this type is not added.
                if (_projectInGrouping.ContainsKey(group.IntId) && _projectInGrouping[group.IntId].All(x => x.PrjId != pId))
                    _projectInGrouping[group.IntId].Add(new GTCustomProjectGroupAssocEntity { CpgId = group.IntId, PrjId = pId, PrjType = pType });
            }
            catch
            {
                // ignored
            }
        }

        public bool CheckProjectBelongsToGroup(long groupingId, long pId, JalleMexType pType)
        {
            return _projectInGrouping.ContainsKey(groupingId) && _projectInGrouping[groupingId].Any(x => x.PrjId == pId && x.PrjType == pType);
        }

        public void Reset()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var oldGroup = SelectedGroup;

                ProjectGrouping.Clear();
                _projectInGrouping.Clear();

                // The associations are loaded before the groups because GetProjectsForGroup
                // filters this list.
                _projectGroupingAssoc = GTDataBase.GetInstance().GetProjectGroupingAssoc();
                // Sorted by Pos, then GroupType, then Name. Two groups with Pos 1 are ordered by
                // type.
                foreach (var g in GTDataBase.GetInstance().GetProjectGrouping().Where(g => !g.Locked).OrderBy(x => x.Pos).ThenBy(x => x.GroupType).ThenBy(x => x.Name).ToList())
                {
                    if (!_projectInGrouping.ContainsKey(g.IntId))
                        GetProjectsForGroup(g);

                    ProjectGrouping.Add(g);
                }

                try
                {
                    // Keeps the old selection by IntId. First throws if that group is gone, and
                    // index 0 throws on an empty list.
                    SelectedGroup = oldGroup == null ? ProjectGrouping[0] : ProjectGrouping.First(x => x.IntId == oldGroup.IntId);
                }
                catch
                {
                    // Falls back to the first group, or null when none are loaded.
                    SelectedGroup = ProjectGrouping.Count > 0 ? ProjectGrouping[0] : null;
                }
            });
        }

        public void SetVisibilityForGroups(long prjId, JalleMexType prjProjectType, JalleMexGrouping grouping)
        {
            // Each association of this project id and type picks the loaded group with that CpgId;
            // associations to groups that were not loaded match nothing.
            foreach (var g in _projectGroupingAssoc.Where(x => x.PrjId == prjId && x.PrjType == prjProjectType).SelectMany(assoc => ProjectGrouping.Where(x => x.IntId == assoc.CpgId)))
            {
                g.ShowInApp = true;
            }

            // Sent once per call, even when no group matched.
            GTMessenger.Send<JalleMexGroupingChanged>();
        }

        private void GetProjectsForGroup(JalleMexGroupingDto g)
        {
            // Replaces any existing bag, so repeated calls do not add duplicates.
            _projectInGrouping[g.IntId] = new ConcurrentBag<GTCustomProjectGroupAssocEntity>();
            foreach (var assoc in _projectGroupingAssoc.Where(x => x.CpgId == g.IntId))
            {
                _projectInGrouping[g.IntId].Add(assoc);
            }
        }
    }
}
