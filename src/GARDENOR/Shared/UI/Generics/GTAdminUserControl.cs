using System;
using System.Collections.Generic;
using System.Linq;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.ViewModel.Group;
using Shared.DB.Enums;
using Shared.ViewModel;

namespace GARDENOR.Shared.UI.Generics
{
    /// <summary>
    /// The settings of a CAD program for one level, in four tabs (application, cleanup, start,
    /// write). Each tab shows the sections of every level the settings are inherited from, the
    /// top-most first and this level last: the user and the computer group (where the config
    /// path is shown), then the units from the root down, then this level.
    /// </summary>
    public abstract class GTAdminUserControl : GTUserControl
    {
        protected GTAdminUserControl(long id, GTAccessGroupType type)
            : base(id, type)
        {
        }

        public List<GTUserControl> ApplicationDockViews { get; } = new List<GTUserControl>();

        public List<GTUserControl> CleanupDockViews { get; } = new List<GTUserControl>();

        public List<GTUserControl> StartDockViews { get; } = new List<GTUserControl>();

        public List<GTUserControl> WriteDockViews { get; } = new List<GTUserControl>();

        /// <summary>
        /// Puts the views of the four lists into the tabs.
        /// </summary>
        protected abstract void AddContentToTabs();

        /// <summary>
        /// Builds the sections of every level (each section takes the level's id, kind and name
        /// and a view model; this level's is the page's own) and puts them into the tabs.
        /// </summary>
        protected void AddContentToTabs<TApp, TCleanup, TStart, TWrite, TModel>(string name, GTTreeViewUnitItem item, GTConfigGroup userGroup, GTConfigGroup computerGroup)
            where TApp : GTUserControl where TCleanup : GTUserControl where TStart : GTUserControl where TWrite : GTUserControl where TModel : class, new()
        {
            var levels = new List<(long Id, GTAccessGroupType Type, string Name, TModel Model)>();
            if (GTGlobals.ShowConfigPath)
            {
                if (userGroup != null)
                {
                    levels.Add((userGroup.SystemEnvId, GTAccessGroupType.Usergroup, userGroup.Name, new TModel()));
                }

                if (computerGroup != null)
                {
                    levels.Add((computerGroup.SystemEnvId, GTAccessGroupType.Computergroup, computerGroup.Name, new TModel()));
                }
            }

            var ancestors = new List<(long, GTAccessGroupType, string, TModel)>();
            var groups = item?.Parent != null ? new GTConfigGroupsViewModel() : null;
            for (var parent = item?.Parent; parent != null; parent = parent.Parent)
            {
                var group = parent.UnitId == -1 ? groups[0] : groups.First(x => x.Id == parent.UnitId);
                ancestors.Insert(0, (group.SystemEnvId, GetAccessGroupType(group.ConfigType), parent.Name, new TModel()));
            }

            levels.AddRange(ancestors);
            levels.Add((_id, _type, name, DataContext as TModel ?? new TModel()));

            ApplicationDockViews.Clear();
            CleanupDockViews.Clear();
            StartDockViews.Clear();
            WriteDockViews.Clear();
            foreach (var level in levels)
            {
                ApplicationDockViews.Add(Create<TApp>(level.Id, level.Type, level.Name, level.Model));
                CleanupDockViews.Add(Create<TCleanup>(level.Id, level.Type, level.Name, level.Model));
                StartDockViews.Add(Create<TStart>(level.Id, level.Type, level.Name, level.Model));
                WriteDockViews.Add(Create<TWrite>(level.Id, level.Type, level.Name, level.Model));
            }

            AddContentToTabs();
        }

        private static T Create<T>(long id, GTAccessGroupType type, string name, object model) where T : GTUserControl =>
            (T)Activator.CreateInstance(typeof(T), id, type, name, model);
    }
}
