/*
 * Builds bindable lists of groups from the GTDataBase singleton: two lists of plain user and
 * computer group names, and three lists of GTConfigGroup objects filtered by GTConfigType (User,
 * Computer, Unit). Each list loads itself in its constructor by clearing and refilling, and the
 * name lists implement IGTHasFetch so callers can ask them to reload. The user and computer config
 * lists also reload whenever a GTDatabaseLoaded message arrives. They can also patch one entry's
 * name and lock state in place from an entity without re-reading the database.
 */
namespace GARDENOR.Shared.ViewModel.Group
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using GARDENOR.Shared.DB;
    using global::Shared.DB.Enums;
    using global::Shared.DB.Model;
    using global::Shared.Enums.ELROTRA;
    using global::Shared.Messages;
    using global::Shared.Messages.Impl;
    using global::Shared.Threading;
    using global::Shared.ViewModel;

    public class GTAllComputerGroupsViewModel : ObservableCollection<string>, IGTHasFetch
    {
        public GTAllComputerGroupsViewModel()
        {
            this.FetchData();
        }

        public void FetchData()
        {
            // Clearing first stops a repeat call from duplicating names. Index 0 is then always an
            // empty string, so the list holds one item even when there are no computer groups.
            this.Clear();
            this.Add(string.Empty);
            var items = GTDataBase.GetInstance().GetAllComputerGroups().Select(x => x.TxtComputerGroupName);
            foreach (var item in items)
            {
                this.Add(item);
            }
        }
    }

    public class GTAllUserGroupsViewModel : ObservableCollection<string>, IGTHasFetch
    {
        public GTAllUserGroupsViewModel()
        {
            this.FetchData();
        }

        public void FetchData()
        {
            this.Clear();
            this.Add(string.Empty);
            var items = GTDataBase.GetInstance().GetAllUserGroup().Select(x => x.TxtUserGroupName);
            foreach (var item in items)
            {
                this.Add(item);
            }
        }
    }

    public class GTConfigUserGroupViewModel : ObservableCollection<GTConfigGroup>
    {
        public GTConfigUserGroupViewModel()
        {
            this.Fetch();
            // Each GTDatabaseLoaded message passes Fetch to
            // GTDispatcherHelper.CheckBeginInvokeOnUI rather than rebuilding the collection
            // directly inside the message callback.
            GTMessenger.Register<GTDatabaseLoaded>(this, (_, _) => GTDispatcherHelper.CheckBeginInvokeOnUI(this.Fetch));
        }

        public void Fetch()
        {
            this.Clear();
            foreach (var item in GTDataBase.GetInstance().GetConfigGroups().Where(x => x.ConfigType == GTConfigType.User).ToList())
            {
                this.Add(item);
            }
        }

        public void UpdateWithoutFetch(GTUserGroupEntity userGroup)
        {
            // Entries are matched on Id against the entity's group id; if none matches, nothing
            // changes and no reload happens.
            var configGroup = this.FirstOrDefault(x => x.Id == userGroup.IntUserGroupId);
            if (configGroup is null)
            {
                return;
            }

            // Locked is true only for GTYesNo.Yes; any other value unlocks the entry.
            configGroup.Locked = userGroup.BlnLocked == GTYesNo.Yes;
            configGroup.Name = userGroup.TxtUserGroupName;
        }
    }

    public class GTConfigComputerGroupViewModel : ObservableCollection<GTConfigGroup>
    {
        public GTConfigComputerGroupViewModel()
        {
            this.Fetch();
            GTMessenger.Register<GTDatabaseLoaded>(this, (_, _) => GTDispatcherHelper.CheckBeginInvokeOnUI(this.Fetch));
        }

        public void Fetch()
        {
            this.Clear();
            foreach (var item in GTDataBase.GetInstance().GetConfigGroups().Where(x => x.ConfigType == GTConfigType.Computer))
            {
                this.Add(item);
            }
        }

        public void UpdateWithoutFetch(GTComputerGroupEntity compGroup)
        {
            var configGroup = this.FirstOrDefault(x => x.Id == compGroup.IntComputerGroupId);
            if (configGroup is null)
            {
                return;
            }

            configGroup.Locked = compGroup.BlnLocked == GTYesNo.Yes;
            configGroup.Name = compGroup.TxtComputerGroupName;
        }
    }

    public class GTDraggableConfigGroupViewModel : ObservableCollection<GTConfigGroup>
    {
        public GTDraggableConfigGroupViewModel()
        {
            this.Fetch();
        }

        public void Fetch()
        {
            this.Clear();
            // Unit groups come back ordered by Name and, unlike the two config lists above, are
            // not refreshed on GTDatabaseLoaded.
            foreach (var item in GTDataBase.GetInstance().GetConfigGroups().Where(x => x.ConfigType == GTConfigType.Unit).OrderBy(x => x.Name))
            {
                this.Add(item);
            }
        }
    }
}
