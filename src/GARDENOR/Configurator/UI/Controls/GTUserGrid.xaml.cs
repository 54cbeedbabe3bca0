/*
 * Shows the members of one user group in a list, with live text filtering, adding through a flyout
 * and removing through the shared GTUserGroupEntryViewModel. The constructor subscribes to
 * GTDatabaseLoaded so the list refetches whenever the database is loaded, points the help browser
 * at the user-group page, stores the group and then loads it once. Loading always runs on the UI
 * thread and asks the view model to fetch entries for the stored group id.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.ViewModel;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls
{
	/// <summary>
	/// Interaction logic for GTUserGrid.xaml
	/// </summary>
	public partial class GTUserGrid : UserControl
	{
		private readonly GTSimpleGroupDto _group;

		public GTUserGrid(GTSimpleGroupDto group)
		{
			InitializeComponent();

			// LoadUserGroup's optional parameters let the same method serve as this message
			// handler and as the direct call below.
			GTMessenger.Register<GTDatabaseLoaded>(this, LoadUserGroup);
			GTMessenger.Send(new GTHelpBrowseMessage("config_usergroups.html"));

			_group = group;

			LoadUserGroup();
		}

		private void AddUser(object sender, RoutedEventArgs e)
		{
			GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTAddUserControl(_group), null));
		}

		private void Delete(object sender, RoutedEventArgs e)
		{
			if (!(sender is Button btn))
				return;
			// The button Tag carries the entry id as text; a missing Tag or "0" skips the removal,
			// otherwise it is parsed to a long and removed as a user-group entry.
			if (btn.Tag == null)
				return;
			if (btn.Tag.ToString() == "0")
				return;
			Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.OnRemoveUserFromGroup(long.Parse(btn.Tag.ToString()), 0, global::Shared.DB.Enums.GTAccessGroupType.Usergroup);
		}

		private static bool FieldContains(string fieldText, string filter)
		{
			// Upper-casing both sides makes the match case-insensitive; a null field counts as no
			// match.
			return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
		}

		private void FilterUser(object sender, TextChangedEventArgs e)
		{
			var list = UserList;
			if (list == null)
				return;

			var view = System.Windows.Data.CollectionViewSource.GetDefaultView(list.ItemsSource);
			if (view == null)
				return;

			// Fewer than three characters clears the filter, so "ab" shows every user while "abc"
			// keeps entries whose name, email or any alias contains it.
			if (FilterBox.Text.Length < 3)
			{
				view.Filter = null;
				return;
			}

			var filter = FilterBox.Text;
			if (filter == "")
				view.Filter = null;
			else
				view.Filter = item => {
									// Items that are not GTSimpleGroupEntryDto are hidden while a
									// filter is active.
									if (!(item is GTSimpleGroupEntryDto rd))
										return false;
									return FieldContains(rd.Name, filter) || FieldContains(rd.Email, filter)
																		  || FieldContains(rd.Alias, filter)
																		  || FieldContains(rd.AliasLong, filter)
																		  || FieldContains(rd.AliasShort, filter);
								};
		}

		private void LoadUserGroup(object recipient = null, GTDatabaseLoaded obj = null)
		{
			GTDispatcherHelper.CheckBeginInvokeOnUI(() => {
				Ioc.Default.GetService<GTUserGroupEntryViewModel>()?.FetchUserGroupsEntries(_group.Id);
			});
		}
	}
}
