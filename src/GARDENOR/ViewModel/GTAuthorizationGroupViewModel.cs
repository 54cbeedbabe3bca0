/*
 * Keeps the access groups read from the database and the selected group, and keeps the member
 * views and other listeners in step with that selection. Each assignment to CurrentGroup moves a
 * weak PropertyChanged handler from the old group to the new one, refreshes the three member views
 * and sends the new group's id, or 0 when none is selected. Edits to the selected group are
 * written back to the database. FetchData, CreateNewGroup and OnDelete each reload the list and
 * then pick the selection again.
 */
using PostSharp.Patterns.Model;
using System.Collections.ObjectModel;
using System.Windows;

using GARDENOR.Messages;
using ComponentModel = System.ComponentModel;
using GARDENOR.Configurator.UI.Controls;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.ViewModel;
using System.Linq;
using Shared.Extensions;
using Shared.Messages.Impl;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTAuthorizationGroupViewModel : GTBindableBaseNoValidation, IGTHasFetch
    {
        /// <summary>
        /// The groups are read by FetchData, which the groups page calls once its role view
        /// listens for the chosen group.
        /// </summary>
        public GTAuthorizationGroupViewModel()
        {
            AccessGroups = new ObservableCollection<GTTblAccessGroupDto>();
        }

        public ObservableCollection<GTTblAccessGroupDto> AccessGroups { get; set; }

        private GTTblAccessGroupDto _currentGroup;

        public GTNamedComputerGrid ComputerContent { get; set; }

        public GTTblAccessGroupDto CurrentGroup
        {
            get { return _currentGroup; }
            set
            {
                // The handler comes off the old group first, so later edits to that group are no
                // longer saved.
                if (CurrentGroup != null)
                    WeakEventManager<GTTblAccessGroupDto, ComponentModel.PropertyChangedEventArgs>.RemoveHandler(CurrentGroup, "PropertyChanged", CurrentGroup_PropertyChanged);
                SetProperty(ref _currentGroup, value, "CurrentGroup");
                // The members are fetched after every assignment, even one that sets the same
                // group again.
                FetchMembers();
                OnPropertyChanged("CurrentGroup");

                // With a weak handler, the group does not keep this view model alive.
                if (CurrentGroup != null)
                    WeakEventManager<GTTblAccessGroupDto, ComponentModel.PropertyChangedEventArgs>.AddHandler(CurrentGroup, "PropertyChanged", CurrentGroup_PropertyChanged);
            }
        }

        public GTAuthMemberControl LdpaContent { get; set; }

        public GTNamedUserGrid UserContent { get; set; }

        public void FetchData()
        {
            AccessGroups.Clear();
            foreach (var accessGroup in GTDataBase.GetInstance().GetAllAuthorizationGroupViewModel())
            {
                AccessGroups.Add(accessGroup);
            }

            // This reselects the group that equals the old one. If it is gone, First throws, and
            // the catch falls back to the first group, or to null when the list is empty.
            if (_currentGroup != null)
            {
                try
                {
                    CurrentGroup = AccessGroups.First((x) => x.Equals(CurrentGroup));
                }
                catch
                {
                    CurrentGroup = AccessGroups.Count > 0 ? AccessGroups[0] : null;
                }
            }
            else
                CurrentGroup = AccessGroups.Count > 0 ? AccessGroups[0] : null;
        }

        public void CreateNewGroup()
        {
            var newEntity = ((IGTDataBaseCreate)GTDataBase.GetInstance()).CreateAccessGroup(null);
            FetchData();
            // If the new entity is not in the reloaded list, FirstOrDefault returns null and the
            // selection is cleared.
            CurrentGroup = AccessGroups.FirstOrDefault((x) => x.Equals(newEntity));
        }

        public void OnDelete(GTTblAccessGroupDto groupToDelete)
        {
            GTDataBase.GetInstance().DeleteAccessGroup(groupToDelete);

            FetchData();
            // When the list is empty, SelectFirstMember's index throws, and a new unsaved group is
            // selected in its place.
            if (!AccessGroups.Contains(CurrentGroup))
                SelectFirstMember();
        }
        private void CurrentGroup_PropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes that leave the name empty are not saved.
            if (CurrentGroup.TxtGroupName.IsEmpty())
                return;
            GTDataBase.GetInstance().UpdateAccessGroup(CurrentGroup);
        }

        private void FetchMembers()
        {
            // A missing group or view is passed on as id 0.
            LdpaContent?.Fetch(CurrentGroup?.IntId ?? 0);
            UserContent?.Fetch(CurrentGroup?.IntId ?? 0);
            ComputerContent?.Fetch(CurrentGroup?.IntId ?? 0);
            GTMessenger.Send(new GTCurrentGroupChanged(CurrentGroup?.IntId ?? 0));
        }

        private void SelectFirstMember()
        {
            try
            {
                CurrentGroup = AccessGroups[0];
            }
            catch
            {
                CurrentGroup = new GTTblAccessGroupDto();
            }
        }
    }
}
