/*
 * Lists the computers of one group, chosen by _groupId, in a grid that can be made read-only. The
 * constructor and Fetch set the id, then have GTComputerGroupEntryViewModel fetch that group's
 * entries on the UI thread; a database-loaded message reloads the current id. Add opens a flyout
 * for the group, and delete removes a computer from the group with the Role access type rather
 * than deleting it.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using GARDENOR.ViewModel;
using GARDENOR.Shared.Util;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls
{
	/// <summary>
	/// Interaktionslogik für GTNamedComputerGrid.xaml
	/// </summary>
	public partial class GTNamedComputerGrid : UserControl
	{
		/// <summary>
		/// Read by every load, add and remove; Fetch replaces it to show another group.
		/// </summary>
		private long _groupId;

		public GTNamedComputerGrid(long groupId, bool editable)
		{
			InitializeComponent();

			GTMessenger.Register<GTDatabaseLoaded>(this, LoadComputerGroup);

			// When editable is false the whole grid is disabled and the add button is collapsed.
			DataGrid.IsEnabled = editable;
			AddButton.Visibility = editable ? Visibility.Visible : Visibility.Collapsed;

			_groupId = groupId;
			LoadComputerGroup();
		}

		public void Fetch(long groupId)
		{
			_groupId = groupId;
			LoadComputerGroup();
		}

		private void AddComputer(object sender, RoutedEventArgs e)
		{
			GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTAddNamedComputerControl(_groupId)));
		}

		private void CancelEdit(object sender, RoutedEventArgs e)
		{
			DataGrid dataGrid = (DataGrid) sender;
			dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
		}

		private void Delete(object sender, RoutedEventArgs e)
		{
			// Tag "0" is ignored; any other tag must parse as a long, or long.Parse throws.
			if (sender is Button btn && btn.Tag != null && btn.Tag.ToString() != "0")
			{
				GTComputerGroupEntryViewModel vm = Ioc.Default.GetService<GTComputerGroupEntryViewModel>();
				vm?.OnRemoveComputerFromGroup(long.Parse(btn.Tag.ToString()), _groupId, GTAccessGroupType.Role);
			}
		}

		private static bool FieldContains(string fieldText, string filter)
		{
			return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
		}

		private void FilterView(object sender, TextChangedEventArgs e)
		{
			IEnumerable view = DataGrid?.ItemsSource;
			if (view == null) return;

			ICollectionView cv = CollectionViewSource.GetDefaultView(view);
			// Filters of three or more characters match name, e-mail or any of the three alias
			// fields case-insensitively, so "srv" keeps a row whose alias is "SRV-A".
			if (FilterBox.Text.Length < 3)
			{
				cv.Filter = null;
				return;
			}

			string filter = FilterBox.Text;
			if (filter != "")
				cv.Filter = o => o is GTSimpleGroupEntryDto dto && (FieldContains(dto.Name, filter) || FieldContains(dto.Email, filter) || FieldContains(dto.Alias, filter)
					|| FieldContains(dto.AliasLong, filter) || FieldContains(dto.AliasShort, filter));
			else
				cv.Filter = null;
		}

		private void LoadComputerGroup(object recipient = null, GTDatabaseLoaded obj = null)
		{
			// The lambda reads _groupId when it runs, not when it is queued.
			GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				GTComputerGroupEntryViewModel vm = Ioc.Default.GetService<GTComputerGroupEntryViewModel>();
				vm?.FetchNamedComputerGroupsEntries(_groupId);
			});
		}
	}
}
