/*
 * Keeps two lists: the role-project records stored for the current group, and every project in the
 * registry. A GTCurrentGroupChanged message sets GroupId, and the GroupId setter reloads both
 * lists through Fetch only when the value changes. FilterFunc checks a registry project against
 * the records from the last Fetch. RemoveProjectFromGroup deletes the selected project's link in
 * the database and then fetches again.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using PostSharp.Patterns.Model;
using Shared.DApp.Generic;
using Shared.DB.Model;
using Shared.Messages.Impl;
using Shared.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTRoleProjectViewModel : GTBindableBaseNoValidation
    {
        #region Vars

        readonly JalleMexRegistry _registry;

        private bool _deleteIsEnable;
        /// <summary>
        /// This starts at 0 and the constructor does not fetch, so both lists stay empty until a
        /// message brings a different id.
        /// </summary>
        long _groupId = 0;
        IGTGenericProject _selectedPrj;

        private ObservableCollection<IGTGenericProject> _prjList;
        private ObservableCollection<GTRoleProjectDto> _projects;

        #endregion

        /// <summary>
        /// Lists the projects of the registry; the ones the chosen group holds pass FilterFunc.
        /// The group follows GTCurrentGroupChanged.
        /// </summary>
        public GTRoleProjectViewModel()
        {
            _registry = Ioc.Default.GetService<JalleMexRegistry>();
            _prjList = new ObservableCollection<IGTGenericProject>();
            _projects = new ObservableCollection<GTRoleProjectDto>();
            GTMessenger.Register<GTCurrentGroupChanged>(this, OnGroupChanged);
        }

        #region Properties
        public bool DeleteIsEnabled
        {
            get
            {
                return _deleteIsEnable;
            }
            set
            {
                _deleteIsEnable = value;
            }
        }

        public long GroupId
        {
            get
            {
                return _groupId;
            }

            set
            {
                // SetProperty returns false for an unchanged value, so a repeated message for
                // group 5 while 5 is current does not reload.
                if (SetProperty(ref _groupId, value))
                    Fetch();
            }
        }

        public ObservableCollection<IGTGenericProject> PrjList
        {
            get { return _prjList; }
            set
            {
                _prjList = value;
            }
        }

        public ObservableCollection<GTRoleProjectDto> Projects
        {
            get
            {
                return _projects;
            }
            set
            {
                _projects = value;
            }
        }

        public IGTGenericProject SelectedPrj
        {
            get
            {
                return _selectedPrj;
            }
            set
            {
                SetProperty(ref _selectedPrj, value);
                // The type test is true for any non-null project and false for null, so clearing
                // the selection turns deletion off.
                DeleteIsEnabled = value is IGTGenericProject;
            }
        }

        #endregion
        #region Methods
        public void Fetch()
        {
            // The existing collections are cleared in place, so Projects and PrjList return the
            // same instances across reloads.
            Projects.Clear();
            PrjList.Clear();

            IEnumerable<GTRoleProjectDto> dtos = GTDataBase.GetInstance().GetProjectsForRole(GroupId);
            foreach (GTRoleProjectDto dto in dtos)
            {
                Projects.Add(dto);
            }

            // PrjList always holds the whole registry; FilterFunc narrows it to the group.
            foreach(IGTGenericProject p in _registry)
            {
                PrjList.Add(p);
            }
        }


        public bool FilterFunc(IGTGenericProject p)
        {
            // A match needs both the id and the project type, so projects that share an id but
            // differ in type are told apart.
            return Projects.Any(x => x.ProjectId == p.Id && p.ProjectType == x.ProjectType);
        }

        public void RemoveProjectFromGroup()
        {
            // This reads SelectedPrj, so it needs a selection. The Fetch after it reloads the
            // records, so FilterFunc no longer matches the removed project.
            GTDataBase.GetInstance().RemoveProjectFromProjectGroup(SelectedPrj.Id, SelectedPrj.ProjectType, GroupId);
            Fetch();
        }

        void OnGroupChanged(object recipient, GTCurrentGroupChanged message)
        {
            GroupId = message.GroupId;
            SelectedPrj = null;
        }
        #endregion
    }
}
