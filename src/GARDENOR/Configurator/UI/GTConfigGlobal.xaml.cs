/*
 * Shows a configuration page with a unit tree, a list of configuration areas, and lists of
 * computer groups and user groups, and fills a property area with settings controls for what is
 * picked. Each selection handler updates shared fields (the tree item, config group, environment
 * id, computer and user group, and area key) and then calls LoadSubPage. LoadSubPage rebuilds
 * _userControls for the current area: the picked groups, the selected item, then one control per
 * tree ancestor, reversed before display. ChangeDetail shows the whole chain when
 * GTGlobals.ShowConfigPath is set, otherwise only the last control. Messenger registrations
 * refresh the page after detail changes, XML imports and database loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using GongSolutions.Wpf.DragDrop.Utilities;
using GARDENOR.Configurator.UI.Controls;
using GARDENOR.Configurator.UI.Controls.Config;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Configurator.ViewModel;
using Database.Model.Templates.System;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.UI;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.Shared.ViewModel;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.ViewModel;

namespace GARDENOR.Configurator.UI
{
	/// <summary>
	///     Interaction logic for GTConfigGlobal.xaml
	/// </summary>
	public partial class GTConfigGlobal : GTGenericBrowserPage
	{
		/// <summary>
		/// Controls built by LoadSubPage and read by ChangeDetail. After the reversal, the
		/// outermost ancestor comes first and the selected item follows. When ShowConfigPath is on,
		/// the user group and then the computer group come last.
		/// </summary>
		private readonly List<GTUserControl> _userControls;

		IGTDataBase _db = GTDataBase.GetInstance();
		/// <summary>
		/// System environment id of the current selection. The start value 1 matches the client
		/// control the constructor shows before LoadSubPage first runs.
		/// </summary>
		long _envId = 1;
		/// <summary>
		/// Selected computer group, or null. A second click on the same list entry sets it back to
		/// null.
		/// </summary>
		GTConfigGroup _computerGroup;
		IGTConfigGroup _configGroup;
		/// <summary>
		/// Area key matched by the string cases in LoadSubPage. A key with no case leaves the
		/// property area empty.
		/// </summary>
		string _currentArea;
		/// <summary>
		/// Null means LoadSubPage falls back to the first config group and the first tree root.
		/// </summary>
		GTTreeViewUnitItem _selectedItem;
		GTConfigGroup _userGroup;


		public GTConfigGlobal()
		{
			InitializeComponent();
			// The same resolved view model becomes both DataContext and ItemsSource, because an
			// assignment expression yields the assigned value. If the service is missing, both are
			// null and the tree handlers return early on their DataContext check.
			UnitUsage.ItemsSource = (GTUnitTreeViewModel)(UnitUsage.DataContext = Ioc.Default.GetService<GTUnitTreeViewModel>());
			GtPropertyGroup.ItemsSource = new GTConfigAreaViewModel();
			GtComputerGroup.ItemsSource = Ioc.Default.GetService<GTConfigComputerGroupViewModel>();
			GtUserGroup.ItemsSource = Ioc.Default.GetService<GTConfigUserGroupViewModel>();

			_userControls = new List<GTUserControl>();
			// The default area matches the client control added below, so the first view and
			// _currentArea agree.
			_currentArea = "Config_Area_Client";

			Init(HelpBrowser);

			// Edit and delete stay disabled until a group is picked in its list.
			EditUserGroupBtn.IsEnabled = false;
			DeleteUserGroupBtn.IsEnabled = false;
			EditComputerGroupBtn.IsEnabled = false;
			DeleteComputerGroupBtn.IsEnabled = false;


			List<long> groups = new List<long> { 1 };
			// Initial content is client settings for environment 1 as Standard, with id path {1}.
			// The next LoadSubPage call clears and replaces it.
			GtPropArea.Children.Add(new GTStoolsClientControl(_envId, GTAccessGroupType.Standard, GTAccessGroupType.Standard.ToString(), groups));

			GTMessenger.Register<GTDetailChangedMessage>(this, ChangeDetail);
			GTMessenger.Register<GTXmlImportedMsg>(this, FetchGroups);
			GTMessenger.Register<GTDatabaseLoaded>(this, OnDatabaseLoaded);

			GtPropertyGroup.SelectedIndex = 0;
		}

		private bool AllCollapsed(GTTreeViewUnitItem item)
		{
			// Only children that have children of their own are checked, recursively; leaves are
			// ignored. An item whose children are all leaves therefore counts as all collapsed,
			// since All is true on an empty sequence.
			return item.Children.Where(child => child.Children.Any()).All(child => !child.IsExpanded && AllCollapsed(child));
		}

		private bool AllExpanded(GTTreeViewUnitItem item)
		{
			// Mirror of AllCollapsed: true when every branch child below item is expanded, and
			// vacuously true when item has only leaves.
			return item.Children.Where(child => child.Children.Any()).All(child => child.IsExpanded && AllExpanded(child));
		}

		private void ChangeDetail(object recipient, GTDetailChangedMessage message)
		{
			// The message is not read, so LoadSubPage calls this with nulls just to redraw
			// _userControls.
			GtPropArea.Children.Clear();
			// Without the config path only the last control appears, which after the reversal is
			// the selected item's own control, as groups are then not added.
			if (GTGlobals.ShowConfigPath) foreach (var configControl in _userControls) GtPropArea.Children.Add(configControl);
			else if (_userControls.Count > 0) GtPropArea.Children.Add(_userControls.Last());
		}

		private static void CloseTree(GTTreeViewUnitItem item)
		{
			// Collapses item and every descendant at any depth.
			item.IsExpanded = false;

			foreach (GTTreeViewUnitItem child in item.Children)
			{
				child.IsExpanded = false;
				CloseTree(child);
			}
		}

		private void CollapseAll(object sender, RoutedEventArgs e)
		{
			if (!(UnitUsage.DataContext is GTUnitTreeViewModel usageUnits)) return;
			foreach (GTTreeViewUnitItem child in usageUnits)
			{
				CloseTree(child);
				// Roots are expanded again after their subtrees close, so the first level stays
				// visible.
				child.IsExpanded = true;
			}

			CloseAll.IsEnabled = false;
			OpenAll.IsEnabled = true;
		}

		private void CreateComputerGroup(object sender, RoutedEventArgs e)
		{
			GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTCreateGroupView(GTAccessGroupType.Computergroup)));
		}

		private void CreateUserGroup(object sender, RoutedEventArgs e)
		{
			GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTCreateGroupView(GTAccessGroupType.Usergroup)));
		}

		private void DeleteComputerGroup(object sender, RoutedEventArgs e)
		{
			if (_computerGroup == null) return;
			// Deletion waits for the answer to a confirmation dialog. The callback reads
			// _computerGroup when it runs, not when the dialog opens.
			GTMessenger.Send(new GTAskUserMessage("Group_Delete_Ask", "Group_Delete_Text", null, _computerGroup.Name, MessageDialogStyle.AffirmativeAndNegative,
				ret =>
				{
					if (ret != MessageDialogResult.Affirmative) return;
					// After the delete, the selection is cleared, the group list is fetched again,
					// and the page is rebuilt, so no control still refers to the removed group.
					GTDataBase.GetInstance().DeleteComputerGroup(_computerGroup.Id);
					_computerGroup = null;
					Ioc.Default.GetService<GTConfigComputerGroupViewModel>()?.Fetch();
					LoadSubPage(_currentArea);
					EditComputerGroupBtn.IsEnabled = false;
					DeleteComputerGroupBtn.IsEnabled = false;
				}));
		}

		private void DeleteUserGroup(object sender, RoutedEventArgs e)
		{
			if (_userGroup == null) return;
			GTMessenger.Send(new GTAskUserMessage("Group_Delete_Ask", "Group_Delete_Text", null, _userGroup.Name, MessageDialogStyle.AffirmativeAndNegative,
				ret =>
				{
					if (ret != MessageDialogResult.Affirmative) return;
					// Same sequence as for computer groups: delete by Id, clear the selection,
					// refetch the user group list, then reload the current area.
					GTDataBase.GetInstance().DeleteUserGroup(_userGroup.Id);
					_userGroup = null;
					Ioc.Default.GetService<GTConfigUserGroupViewModel>()?.Fetch();
					LoadSubPage(_currentArea);
					EditUserGroupBtn.IsEnabled = false;
					DeleteUserGroupBtn.IsEnabled = false;
				}));
		}

		/// <summary>
		///     Executed after a user has clicked the OpenAll button to expand all nodes of the unit tree.
		/// </summary>
		/// <param name="sender">The object that sends the request.</param>
		/// <param name="e">The standard routed event arguments of the control structure.</param>
		private void DoOpenAll(object sender, RoutedEventArgs e)
		{
			if (!(UnitUsage.DataContext is GTUnitTreeViewModel usageUnit)) return;
			// An empty search string is contained in every name, so OpenTree expands every node.
			foreach (GTTreeViewUnitItem child in usageUnit) OpenTree(child, string.Empty);
			OpenAll.IsEnabled = false;
			CloseAll.IsEnabled = true;
		}

		private void EditComputerGroup(object sender, RoutedEventArgs e)
		{
			if (_computerGroup == null) return;
			GtPropArea.Children.Clear();
			// Replaces whatever area controls were shown with the editor for the selected computer
			// group, until the next LoadSubPage or ChangeDetail call.
			GtPropArea.Children.Add(new GTConfigGroupDetailsControl(_computerGroup));
		}

		private void EditUserGroup(object sender, RoutedEventArgs e)
		{
			if (_userGroup == null) return;
			GtPropArea.Children.Clear();
			GtPropArea.Children.Add(new GTConfigGroupDetailsControl(_userGroup));
		}

		private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
		{
			// A collapsed browser panel keeps a fixed strip 26 units wide.
			BrowserGrid.Width = new GridLength(26);
		}

		private void Expander_OnExpanded(object sender, RoutedEventArgs e)
		{
			// An expanded panel takes a 5-star share of the grid, capped at 450 units.
			BrowserGrid.Width = new GridLength(5, GridUnitType.Star);
			BrowserGrid.MaxWidth = 450;
		}
		
		private void FetchGroups(object recipient, GTXmlImportedMsg message)
		{
			//refresh imported groups
			if (message.IsUserImport) Ioc.Default.GetService<GTConfigUserGroupViewModel>()?.Fetch();
			else Ioc.Default.GetService<GTConfigComputerGroupViewModel>()?.Fetch();
		}

		/// <summary>
		///     The page forgets its selection, which the database now open may not hold, and shows
		///     its current area again; the group lists read themselves again.
		/// </summary>
		private void OnDatabaseLoaded(object recipient, GTDatabaseLoaded message)
		{
			GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				_selectedItem = null;
				_configGroup = null;
				_computerGroup = null;
				_userGroup = null;
				EditUserGroupBtn.IsEnabled = DeleteUserGroupBtn.IsEnabled = false;
				EditComputerGroupBtn.IsEnabled = DeleteComputerGroupBtn.IsEnabled = false;
				// With _selectedItem now null, LoadSubPage picks the first config group and the
				// first tree root again.
				LoadSubPage(_currentArea);
			});
		}

		/// <summary>
		/// Builds the Ids from the top of the tree down to item. The walk stops at the first
		/// ancestor whose Id is 0 or less, and that ancestor is left out. Example: item 7 with
		/// parent 3 whose parent has Id 0 gives [3, 7].
		/// </summary>
		private List<long> GeneratePathOfIds(GTTreeViewUnitItem item)
		{
			List<long> list = new List<long> {item.Id};
			for (GTTreeViewUnitItem child = item.Parent; child != null; child = child.Parent)
			{
				if (child.Id <= 0) break;
				list.Insert(0, child.Id);
			}

			return list;
		}

		private GTAccessGroupType GetAccessGroupType(GTConfigType configType)
		{
			switch (configType)
			{
				case GTConfigType.Computer:
					return GTAccessGroupType.Computergroup;
				case GTConfigType.Unit:
					return GTAccessGroupType.Unit;
				case GTConfigType.User:
					return GTAccessGroupType.Usergroup;
				case GTConfigType.Global:
					return GTAccessGroupType.Standard;
				default:
					// Global and any unlisted config type both map to Standard.
					return GTAccessGroupType.Standard;
			}
		}

		private void LoadSubPage(string configAreaKey)
		{
			// Returns early while the property area element does not exist yet.
			if (GtPropArea == null) return;
			if (_selectedItem == null)
			{
				// First-time defaults: the first group of a fresh GTConfigGroupsViewModel and the
				// first root of the unit tree.
				_configGroup = new GTConfigGroupsViewModel()[0];
				_envId = _configGroup?.SystemEnvId ?? -1;
				_selectedItem = (UnitUsage.ItemsSource as GTUnitTreeViewModel)?[0];
			}

			_currentArea = configAreaKey;
			GtPropArea.Children.Clear();
			_userControls.Clear();

			// Fallback to the database's first config group. First throws if the database returns
			// none.
			if (_configGroup == null) _configGroup = GTDataBase.GetInstance().GetConfigGroups().First();
			// _envId is re-derived from the selected tree item here when there is one, so a value
			// set by OnConfigGroupTypeFocused is overwritten; without a selected item or a matching
			// config group the environment of the current config group is used.
			_envId = _selectedItem == null ? _configGroup.SystemEnvId : new GTConfigGroupsViewModel().FirstOrDefault(x => x.Id == _selectedItem.UnitId)?.SystemEnvId ?? _configGroup.SystemEnvId;

			//add additional Unit settings
			GTConfigGroupsViewModel configGroups = new GTConfigGroupsViewModel();

			// _configGroup becomes the first group whose environment matches _envId. LINQ First
			// throws InvalidOperationException when there is none.
			_configGroup = configGroups.First(x => x.SystemEnvId == _envId);

			switch (_currentArea)
			{
				// Net area: the config group's own control first, then one control for each
				// ancestor of the selected item, walking all the way to the root.
				case "Config_Area_Net":
                    if (GTGlobals.ShowConfigPath)
                    {
                        if (_computerGroup != null) _userControls.Add(new GTNetworkControl(_computerGroup.SystemEnvId, _computerGroup.Name, GTAccessGroupType.Computergroup));
                        if (_userGroup != null) _userControls.Add(new GTNetworkControl(_userGroup.SystemEnvId, _userGroup.Name, GTAccessGroupType.Usergroup));
                    }

					_userControls.Add(new GTNetworkControl(_envId, _configGroup.Name, GetAccessGroupType(_configGroup.ConfigType)));
					GTTreeViewUnitItem parent = _selectedItem?.Parent;
					while (parent != null)
					{
						// A parent whose UnitId is -1 stands for the tree root and maps to the
						// first config group. Any other UnitId must match a group Id, or First
						// throws.
						GTConfigGroup net = parent.UnitId == -1 ? configGroups[0] : configGroups.First(x => x.Id == parent.UnitId);
						_userControls.Add(new GTNetworkControl(net.SystemEnvId, net.Name, GetAccessGroupType(net.ConfigType)));
						parent = parent.Parent;
					}

					break;
				case "Config_Area_Client":
                    if (GTGlobals.ShowConfigPath) {
                        if (_computerGroup != null) _userControls.Add(new GTStoolsClientControl(_computerGroup.SystemEnvId, GTAccessGroupType.Computergroup, _computerGroup.Name));
                        if (_userGroup != null) _userControls.Add(new GTStoolsClientControl(_userGroup.SystemEnvId, GTAccessGroupType.Usergroup, _userGroup.Name));
                    }
					// Client controls also receive the id path of their tree node, from
					// GeneratePathOfIds.
					_userControls.Add(new GTStoolsClientControl(_envId, GetAccessGroupType(_configGroup.ConfigType), _selectedItem?.Name ?? "", GeneratePathOfIds(_selectedItem)));
					parent = _selectedItem?.Parent;
					while (parent != null)
					{
						GTConfigGroup client = parent.UnitId == -1 ? configGroups[0] : configGroups.First(x => x.Id == parent.UnitId);
						_userControls.Add(new GTStoolsClientControl(client.SystemEnvId, GetAccessGroupType(client.ConfigType), parent.Name, GeneratePathOfIds(parent)));
						parent = parent.Parent;
					}

					break;
				// Environment settings: the walk stops after the first ancestor whose group type
				// is Global, so no control is added above it.
				case "Config_Area_EnvAdd":
                    if (GTGlobals.ShowConfigPath) {
                        if (_computerGroup != null) _userControls.Add(new GTEnvSettingsControl(_computerGroup.SystemEnvId, _computerGroup.Name, GTAccessGroupType.Computergroup));
                        if (_userGroup != null) _userControls.Add(new GTEnvSettingsControl(_userGroup.SystemEnvId, _userGroup.Name, GTAccessGroupType.Usergroup));
                    }
					_userControls.Add(new GTEnvSettingsControl(_envId, _selectedItem?.Name ?? "", GetAccessGroupType(_configGroup.ConfigType)));
					parent = _selectedItem?.Parent;
					while (parent != null)
					{
						GTConfigGroup envs = parent.UnitId == -1 ? configGroups[0] : configGroups.First(x => x.Id == parent.UnitId);
						_userControls.Add(new GTEnvSettingsControl(envs.SystemEnvId, parent.Name, GetAccessGroupType(envs.ConfigType)));
						if (envs.ConfigType == GTConfigType.Global) break;
						parent = parent.Parent;
					}

					break;
				// CAD areas get one control holding the selected item and both groups, with no
				// ancestor chain.
				case "Config_Area_Creo":
					_userControls.Add(new GTCreoControl(_envId, GetAccessGroupType(_configGroup.ConfigType), _selectedItem?.Name ?? "", _selectedItem, _userGroup, _computerGroup));
					break;
				case "Config_Area_Ced":
					_userControls.Add(new GTCedControl(_envId, GetAccessGroupType(_configGroup.ConfigType), _selectedItem?.Name ?? "", _selectedItem, _userGroup, _computerGroup));
					break;
				case "Config_Area_SolidWorks":
					_userControls.Add(new GTSolidWorksControl(_envId, GetAccessGroupType(_configGroup.ConfigType), _selectedItem?.Name ?? "", _selectedItem, _userGroup,
						_computerGroup));
					break;
				case "Config_Area_Inventor":
					_userControls.Add(new GTInventorControl(_envId, GetAccessGroupType(_configGroup.ConfigType), _selectedItem?.Name ?? "", _selectedItem, _userGroup, _computerGroup));
					break;
				// Windchill controls each get a view model built from the system environment read
				// from the database for that level.
				case "Config_Area_Wt":
                    if (GTGlobals.ShowConfigPath)
                    {
                        if (_computerGroup != null)
                            _userControls.Add(new GTWindchillControl(new GTWindchillViewModel<IGTCreoSystemEnvs>(_db.GetSystemEnv<IGTCreoSystemEnvs>(_computerGroup.SystemEnvId), _computerGroup.Name), _computerGroup.Name, GTAccessGroupType.Computergroup));
                        if (_userGroup != null)
                            _userControls.Add(new GTWindchillControl(new GTWindchillViewModel<IGTCreoSystemEnvs>(_db.GetSystemEnv<IGTCreoSystemEnvs>(_userGroup.SystemEnvId), _userGroup.Name), _userGroup.Name, GTAccessGroupType.Usergroup));
                    }
					// The selected level reads the environment for _envId, as re-derived above,
					// not for _configGroup.
					IGTCreoSystemEnvs selectedSystemEnv = _db.GetSystemEnv<IGTCreoSystemEnvs>(_envId);
					_userControls.Add(new GTWindchillControl(new GTWindchillViewModel<IGTCreoSystemEnvs>(selectedSystemEnv, _selectedItem?.Name ?? ""), _selectedItem?.Name ?? "", GetAccessGroupType(_configGroup.ConfigType)));
					parent = _selectedItem?.Parent;
					while (parent != null)
					{
						GTConfigGroup envr = parent.UnitId == -1 ? configGroups[0] : configGroups.First(x => x.Id == parent.UnitId);
						_userControls.Add(new GTWindchillControl(new GTWindchillViewModel<IGTCreoSystemEnvs>(_db.GetSystemEnv<IGTCreoSystemEnvs>(envr.SystemEnvId), parent.Name), parent.Name,
							GetAccessGroupType(envr.ConfigType)));
						parent = parent.Parent;
					}

					break;
				// License server: like the environment settings, the ancestor walk stops at the
				// first Global group.
				case "Config_Area_GARDENORLicServer":
					_userControls.Clear();
                    if (GTGlobals.ShowConfigPath) {
                        if (_computerGroup != null) _userControls.Add(new GARDENORLicServerControl(_computerGroup.SystemEnvId, _computerGroup.Name, GTAccessGroupType.Computergroup));
                        if (_userGroup != null) _userControls.Add(new GARDENORLicServerControl(_userGroup.SystemEnvId, _userGroup.Name, GTAccessGroupType.Usergroup));
                    }
					parent = _selectedItem?.Parent;
					_userControls.Add(new GARDENORLicServerControl(_envId, _selectedItem?.Name ?? "", GetAccessGroupType(_configGroup.ConfigType)));
					while (parent != null)
					{
						GTConfigGroup sLic = parent.UnitId == -1 ? configGroups[0] : configGroups.First(x => x.Id == parent.UnitId);
						_userControls.Add(new GARDENORLicServerControl(sLic.SystemEnvId, sLic.Name, GetAccessGroupType(sLic.ConfigType)));

						if (sLic.ConfigType == GTConfigType.Global) break;
						parent = parent.Parent;
					}

					break;
				// Sync server: the ancestor walk runs to the root, like the Net area.
				case "Config_Area_Sync":
                    if (GTGlobals.ShowConfigPath) {
                        if (_computerGroup != null) _userControls.Add(new GTSyncServerControl(_computerGroup.SystemEnvId, _computerGroup.Name, GTAccessGroupType.Computergroup));
                        if (_userGroup != null) _userControls.Add(new GTSyncServerControl(_userGroup.SystemEnvId, _userGroup.Name, GTAccessGroupType.Usergroup));
                    }
					_userControls.Add(new GTSyncServerControl(_envId, _selectedItem?.Name ?? "", GetAccessGroupType(_configGroup.ConfigType)));
					parent = _selectedItem?.Parent;
					while (parent != null)
					{
						GTConfigGroup syncs = parent.UnitId == -1 ? configGroups[0] : configGroups.First(x => x.Id == parent.UnitId);
						_userControls.Add(new GTSyncServerControl(syncs.SystemEnvId, syncs.Name, GetAccessGroupType(syncs.ConfigType)));
						parent = parent.Parent;
					}

					break;
			}

			// Reversal puts the outermost ancestor first. With no groups added, the selected
			// item's control ends up last, which is what ChangeDetail shows when the path is
			// hidden.
			_userControls.Reverse();
			ChangeDetail(null, null);
            // With the config path shown, the section is always environment 1 as Standard;
            // otherwise it is the current environment and access type.
            if (GTGlobals.ShowConfigPath)
                GTMessenger.Send(new GTSectionToShow(1, GTAccessGroupType.Standard));
            else
                GTMessenger.Send(new GTSectionToShow(_envId, GetAccessGroupType(_configGroup.ConfigType)));
			// The settings viewer is shown and the org chart hidden on every reload.
			Viewer.Visibility = Visibility.Visible;
			OrgChart.Visibility = Visibility.Hidden;
		}

		private void OnComputerConfigGroupTypeFocused(object sender, MouseButtonEventArgs e)
		{
			GTConfigGroup groups = (sender as GTStandardListItem)?.DataContext as GTConfigGroup;
            // Without the config path, picking a computer group clears the tree's visible
            // selection. _selectedItem is kept, because the tree handler returns on a null
            // selection.
            if (!GTGlobals.ShowConfigPath)
				ItemsControlExtensions.SetSelectedItem(UnitUsage, null);
			// Clicking the already selected group toggles it off: the field is cleared, the list
			// selection reset to -1, and both buttons disabled.
			if (_computerGroup == groups)
			{
				_computerGroup = null;
				e.Handled = true;
				GtComputerGroup.SelectedIndex = -1;
				EditComputerGroupBtn.IsEnabled = false;
				DeleteComputerGroupBtn.IsEnabled = false;
			}
			else
			{
				_computerGroup = groups;
				EditComputerGroupBtn.IsEnabled = true;
				// Edit is always allowed. Delete needs edit mode, and is false when the edit-mode
				// service is not available.
				DeleteComputerGroupBtn.IsEnabled = Ioc.Default.GetService<GTEditModeViewModel>()?.IsEnabled ?? false;
			}

			LoadSubPage(_currentArea);
		}

		private void OnConfigGroupTypeFocused(object sender, MouseButtonEventArgs e)
		{
			if (!(sender is ContentControl configAreaControl)) return;
			// The direct cast throws InvalidCastException if the DataContext is not a
			// GTConfigGroup.
			GTConfigGroup configGroup = (GTConfigGroup)configAreaControl.DataContext;

			_configGroup = configGroup;
			_envId = _configGroup.SystemEnvId;
			LoadSubPage(_currentArea);
		}

		private void OnProjectFocused(object sender, MouseButtonEventArgs e)
		{
			// Unlike UIElement_OnMouseUp, this reloads even when the area is already the current
			// one.
			GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				if (!(sender is ContentControl configAreaControl)) return;
				GTConfigArea configArea = (GTConfigArea)configAreaControl.DataContext;

				LoadSubPage(configArea.Key);
			});
		}

		private void OnTreeCollapsed(object sender, RoutedEventArgs e)
		{
			OpenAll.IsEnabled = true;
			if (!(UnitUsage.DataContext is GTUnitTreeViewModel usageUnit)) return;
			// && binds tighter than ||. CloseAll stays enabled while any branch root other than
			// one named Standard is expanded, or any branch root has an expanded branch below it.
			// Example: only Standard expanded and all else collapsed gives false.
			CloseAll.IsEnabled = usageUnit.Where(item => item.Children.Any()).Any(item => item.IsExpanded && item.Name != "Standard" || !AllCollapsed(item));
			e.Handled = true;
		}

		private void OnTreeExpanded(object sender, RoutedEventArgs e)
		{
			if (!(sender is TreeViewItem treeViewItem) || !(treeViewItem.DataContext is GTTreeViewUnitItem item)) return;
			// Expanding a node named Standard does not enable CloseAll; expanding any other node
			// does.
			CloseAll.IsEnabled = item.Name != "Standard";
			if (!(UnitUsage.DataContext is GTUnitTreeViewModel usageUnit)) return;
			// OpenAll stays enabled while any branch root is collapsed or has a collapsed branch
			// below it.
			OpenAll.IsEnabled = usageUnit.Where(unitItem => unitItem.Children.Any()).Any(unitItem => !unitItem.IsExpanded || !AllExpanded(unitItem));
			e.Handled = true;
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			Dispose(true);
		}

		private void OnUserConfigGroupTypeFocused(object sender, MouseButtonEventArgs e)
		{
			GTConfigGroup groups = (sender as GTStandardListItem)?.DataContext as GTConfigGroup;
			// Same toggle as for computer groups, except that the tree selection is left alone.
			if (_userGroup == groups)
			{
				_userGroup = null;
				e.Handled = true;
				GtUserGroup.SelectedIndex = -1;
				EditUserGroupBtn.IsEnabled = false;
				DeleteUserGroupBtn.IsEnabled = false;
			}
			else
			{
				_userGroup = groups;
				EditUserGroupBtn.IsEnabled = true;
				// Delete for user groups also depends on edit mode being enabled.
				DeleteUserGroupBtn.IsEnabled = Ioc.Default.GetService<GTEditModeViewModel>()?.IsEnabled ?? false;
			}

			LoadSubPage(_currentArea);
		}

		private void OpenParents(GTTreeViewUnitItem parent)
		{
			if (parent == null) return;
			parent.IsExpanded = true;
			// Expands every ancestor up to the root, so a matching node becomes visible.
			if (parent.Parent != null) OpenParents(parent.Parent);
		}

		private void OpenTree(GTTreeViewUnitItem item, string search)
		{
			// Matching ignores case through ToLower. Nodes that do not match are never collapsed,
			// so expansions from earlier searches remain.
			if (item.Name.ToLower().Contains(search.ToLower()))
			{
				item.IsExpanded = true;
				OpenParents(item.Parent);
			}

			// Recursion continues below matches, so every descendant is checked.
			foreach (GTTreeViewUnitItem child in item.Children) OpenTree(child, search);
		}

		private void OpenTree(GTUnitTreeViewModel model, string search)
		{
			if (model == null) return;
			foreach (GTTreeViewUnitItem child in model) OpenTree(child, search);
		}

		private void SearchComputerGroup(object sender, TextChangedEventArgs e)
		{
			ICollectionView view = CollectionViewSource.GetDefaultView(GtComputerGroup.ItemsSource);
			// Filtering starts at three characters; shorter text removes the filter and shows
			// every group.
			if (FilterBoxComputerGroup.Text.Length < 3) view.Filter = null;
			else
				switch (FilterBoxComputerGroup.Text)
				{
					case "":
						view.Filter = null;
						break;
					case string filter:
						// Case-insensitive substring match through ToUpper. Example: "abc" matches
						// a group named "XABCY".
						view.Filter = o => o is GTConfigGroup group && group.Name.ToUpper().Contains(filter.ToUpper());
						break;
				}
		}

		private void SearchUnit(object sender, TextChangedEventArgs e)
		{
			// Below three characters nothing happens, and nodes expanded by earlier searches stay
			// expanded.
			if (FilterBox.Text.Length < 3) return;
			OpenTree(UnitUsage.DataContext as GTUnitTreeViewModel, FilterBox.Text);
		}

		private void SearchUserGroup(object sender, TextChangedEventArgs e)
		{
			ICollectionView view = CollectionViewSource.GetDefaultView(GtUserGroup.ItemsSource);
			if (FilterBoxUserGroup.Text.Length < 3) view.Filter = null;
			else
				switch (FilterBoxUserGroup.Text)
				{
					case "":
						view.Filter = null;
						break;
					case string filter:
						view.Filter = o => o is GTConfigGroup group && group.Name.ToUpper().Contains(filter.ToUpper());
						break;
				}
		}

		private void UIElement_OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				if (!(sender is ContentControl configAreaControl)) return;
				GTConfigArea configArea = (GTConfigArea)configAreaControl.DataContext;
				// Reloads only when the clicked area differs from the current one.
				if (_currentArea != configArea.Key) LoadSubPage(configArea.Key);
			});
		}

		private void UnitUsage_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			GTTreeViewUnitItem newSelection = UnitUsage.SelectedItem as GTTreeViewUnitItem;
			// Clearing the tree selection, as the computer group handler does, lands here and
			// changes nothing.
			if (newSelection == null) return;

			//no unnecess. update
			if (newSelection.Id == _selectedItem?.Id) return;

			try
			{
				// The root's UnitId -1 selects the global group; if no group matches, First throws
				// and the catch still reloads the page with the previous selection.
				_configGroup = new GTConfigGroupsViewModel().First(x => x.Id == newSelection.UnitId);
				// First never yields null, so the environment always comes from the matched group.
				// LoadSubPage re-derives it anyway.
				_envId = _configGroup?.SystemEnvId ?? 0;
				_selectedItem = newSelection;
				LoadSubPage(_currentArea);
			}
			catch
			{
				//just reload detail 
				LoadSubPage(_currentArea);
			}
		}
	}
}
