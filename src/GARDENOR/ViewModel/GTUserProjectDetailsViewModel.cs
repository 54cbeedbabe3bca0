/*
 * Builds, for one user id, the user's name and that user's projects sorted into groups for
 * display. The constructor looks up the user by id, then asks for that user name's
 * group-to-entries map. For each group it keeps the registry projects whose key and name both
 * match an entry, and adds one grouped view model per group.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DB.DTO;
using NLog;
using PostSharp.Patterns.Model;
using Shared.DB.Model;
using Shared.ViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Core;
using GARDENOR.Shared.DB;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged]
    public class GTUserProjectDetailsViewModel : GTBindableBaseNoValidation
    {
        /// <summary>
        /// The projects the user may start, by the group that grants them ("" for those without
        /// groups), as they stand in the project registry.
        /// </summary>
        public GTUserProjectDetailsViewModel(long userId)
        {
            UserName = GTDataBase.GetInstance().GetUserById(userId)?.TxtUserName;
            ProjectGroups = new ObservableCollection<GTGroupedProjectViewModel>();
            // If no user is found, ProjectGroups stays an empty collection rather than null, so
            // bindings still get a list.
            if (UserName == null) return;

            var registry = Ioc.Default.GetService<JalleMexRegistry>();
            foreach (var group in GTDataBase.GetInstance().GetProjectForUser(UserName))
            {
                // A project needs both id and name to match. Without a registry service, the group
                // still appears, empty. Projects keep registry order, not the group's order.
                var projects = registry?.Where(p => group.Value.Any(c => c.ProjectId == p.GetKey() && c.ProjectName == p.PrjName)) ?? Enumerable.Empty<global::Shared.DApp.Generic.IGTGenericProject>();
                ProjectGroups.Add(new GTGroupedProjectViewModel { GroupName = group.Key, Projects = new ObservableCollection<global::Shared.DApp.Generic.IGTGenericProject>(projects) });
            }
        }


        ObservableCollection<GTGroupedProjectViewModel> projectGroups;
        public ObservableCollection<GTGroupedProjectViewModel> ProjectGroups { get => projectGroups; set => projectGroups = value; }

        string userName;
        public string UserName { get => userName; set => userName = value; }

    }
}
