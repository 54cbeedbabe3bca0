/*
 * Builds the Inventor configuration page of one unit. The constructor sets up a fresh view model
 * and fills the application, cleanup, start and write tabs. It then builds the library tab from
 * panels for the unit, its ancestor groups and, when the config path is shown, its user and
 * computer groups. The view model reloads once right away and again on each database-loaded
 * message, and switching tabs requests the matching help page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.DApp.Inventor.UI.ViewModel;
using GARDENOR.ViewModel;
using GARDENOR.Shared;
using GARDENOR.Shared.Messages;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.Shared.ViewModel.Group;
using Shared.DB.Enums;
using Shared.ViewModel;
using Shared.DB.Model;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI;

public partial class GTInventorControl
{
  public List<GTUserControl> LibDockViews { get; set; }
  public GTInventorControl(long id, GTAccessGroupType type, string name, GTTreeViewUnitItem item, GTConfigGroup userGroup, GTConfigGroup computerGroup) : base(id, type)
  {
    InitializeComponent();
    DataContext = new GTInventorViewModel();
    AddContentToTabs<GTInventorApplicationControl, GTInventorCleanupControl, GTInventorStartControl, GTInventorWriteControl, GTInventorViewModel>(name, item, userGroup, computerGroup);
    AddContentToLibTab(name, item, userGroup, computerGroup);
    // The optional parameters of FetchData let it serve both as this message handler and as the
    // direct call below.
    GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);
    FetchData();
  }

  protected override void AddContentToTabs()
  {
    // Clearing first keeps repeated calls from adding the same views twice.
    ApplicationDock.Children.Clear();
    CleanupDock.Children.Clear();
    StartDock.Children.Clear();
    WriteDock.Children.Clear();
    foreach (var view in ApplicationDockViews)
      ApplicationDock.Children.Add(view);
    foreach (var view in CleanupDockViews)
      CleanupDock.Children.Add(view);
    foreach (var view in StartDockViews)
      StartDock.Children.Add(view);
    foreach (var view in WriteDockViews)
      WriteDock.Children.Add(view);
  }

  private void AddContentToLibTab(string name, GTTreeViewUnitItem item, GTConfigGroup userGroup, GTConfigGroup computerGroup)
  {
    var groups = new GTConfigGroupsViewModel();
    // Each GTInventorLibControl constructor adds its group to ActiveGroups, so the list is cleared
    // first to hold only the panels built here.
    GTGlobals.ActiveGroups.Clear();
    LibDockViews = new List<GTUserControl>();
    if (GTGlobals.ShowConfigPath)
    {
      switch (userGroup)
      {
        case not null:
          LibDockViews.Add(new GTInventorLibControl(userGroup.SystemEnvId, GTAccessGroupType.Usergroup, userGroup.Name));
          break;
      }

      switch (computerGroup)
      {
        case not null:
          LibDockViews.Add(new GTInventorLibControl(computerGroup.SystemEnvId, GTAccessGroupType.Computergroup, computerGroup.Name));
          break;
      }
    }

    LibDockViews.Add(new GTInventorLibControl(_id, _type, name));
    var pItem = item.Parent;
    while (pItem != null)
    {
      // A parent with unit id -1 maps to the first group; any other id must match a group, since
      // First throws when none does.
      var group = pItem.UnitId == -1 ? groups[0] : groups.First(x => x.Id == pItem.UnitId);
      LibDockViews.Add(new GTInventorLibControl(group.SystemEnvId, GetAccessGroupType(group.ConfigType), pItem.Name));
      pItem = pItem.Parent;
    }

    // Panels were collected from the user and computer groups through the unit up to the root, so
    // reversing puts the topmost ancestor first: [user, computer, unit, parent, root] becomes
    // [root, parent, unit, computer, user].
    LibDockViews.Reverse();
    LibDock.Children.Clear();
    foreach (var view in LibDockViews)
      LibDock.Children.Add(view);
  }

  private void Browse(object sender, SelectionChangedEventArgs e)
  {
    if (sender is not TabControl tabControl)
      return;
    // Indexes 0 to 4 map to help pages in tab order; any other index sends nothing.
    switch (tabControl.SelectedIndex)
    {
      case 0:
        GTMessenger.Send(new GTHelpBrowseMessage("config_inv_app.html"));
        break;
      case 1:
        GTMessenger.Send(new GTHelpBrowseMessage("config_inv_start.html"));
        break;
      case 2:
        GTMessenger.Send(new GTHelpBrowseMessage("config_inv_cleanup.html"));
        break;
      case 3:
        GTMessenger.Send(new GTHelpBrowseMessage("config_inv_write.html"));
        break;
      case 4:
        GTMessenger.Send(new GTHelpBrowseMessage("config_inv_libs.html"));
        break;
    }
  }

  private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
  {
    ((GTInventorViewModel) DataContext)?.FetchData(_id, _type);
  }
}
