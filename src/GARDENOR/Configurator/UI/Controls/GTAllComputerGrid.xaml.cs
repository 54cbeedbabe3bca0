/*
 * Shows every computer in an editable grid with a name filter, an add button and per-row delete
 * buttons. The constructor registers for database-loaded and XML-imported messages and loads once.
 * Each load runs on the UI thread: it refreshes the group list through
 * GTAllComputerGroupsViewModel, then has GTComputerGroupEntryViewModel load all computers into the
 * grid. The static _isInit flag is cleared while group data is fetched, and Save ignores edits
 * until it is set again. Save maps the typed group name to a group id, saves the row through the
 * entry view model, then shows or hides that row's other buttons.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.DependencyInjection;
using MahApps.Metro.Controls.Dialogs;
using GongSolutions.Wpf.DragDrop;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using GARDENOR.Shared.ViewModel.Group;
using GARDENOR.ViewModel;
using GongSolutions.Wpf.DragDrop.Utilities;
using GARDENOR.Shared.Util;
using System;
using System.ComponentModel.DataAnnotations;
using Shared.DB.Model;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls
{
	/// <summary>
	/// Interaktionslogik für GTAllComputerGrid.xaml
	/// </summary>
	public partial class GTAllComputerGrid : UserControl
	{
		/// <summary>
		/// Static, so every instance shares it; it stays false until the first FetchData finishes,
		/// and Save returns early while it is false.
		/// </summary>
		private static bool _isInit = false;

		public GTAllComputerGrid()
		{
			InitializeComponent();

			GTMessenger.Register<GTDatabaseLoaded>(this, LoadComputerGroup);
			GTMessenger.Register<GTXmlImportedMsg>(this, LoadComputerGroup);

			LoadComputerGroup();
			GTMessenger.Send(new GTHelpBrowseMessage("res_computer.html"));
		}

		private void AddComputer(object sender, RoutedEventArgs e)
		{
			// The row with Id 0 is the template for a new computer. Without such a row, or without
			// a view model, nothing is opened.
			GTComputerGroupEntryViewModel vm   = ComputerList?.ItemsSource as GTComputerGroupEntryViewModel;
			GTSimpleGroupEntryDto         entr = vm?.FirstOrDefault(x => x.Id == 0);
			if (entr == null) return;

			GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTEditComputerFlyOut(entr)));
		}

		private void CancelEdit(object sender, RoutedEventArgs e)
		{
			DataGrid dataGrid = (DataGrid) sender;
			// The sender must be the DataGrid or the cast throws; the row's edit is committed, not
			// discarded, and passing true also leaves editing mode.
			dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
		}

		private void Delete(object sender, RoutedEventArgs e)
		{
			// The button's Tag holds the row id; "0" is the new-computer template row, which has
			// no delete.
			if (sender is Button btn && btn.Tag != null && btn.Tag.ToString() != "0")
			{
				GTComputerGroupEntryViewModel vm = Ioc.Default.GetService<GTComputerGroupEntryViewModel>();
				// First throws if no row has the tagged id; dto is null only when the view model
				// is not registered.
				GTSimpleGroupEntryDto dto = vm?.First(x => x.Id.ToString() == btn.Tag.ToString());

				// Nothing is deleted here; the callback deletes only on an affirmative answer and
				// fetches the view model again when it runs.
				GTMessenger.Send(new GTAskUserMessage("Dialog_Delete_Computer", "Dialog_Delete_Computer_Permanent", null, dto?.DisplayName ?? string.Empty, MessageDialogStyle.AffirmativeAndNegative, ret => {
					if (ret != MessageDialogResult.Affirmative) return;
					GTComputerGroupEntryViewModel vm2 = Ioc.Default.GetService<GTComputerGroupEntryViewModel>();
					vm2?.OnDelete(int.Parse(btn.Tag.ToString()));
				}, GTAskUserMessage.YesNoDialogSettings));
			}
		}

		private static void FetchData()
		{
			// Cleared during the fetch so that control events raised while rows rebind are not
			// taken as user edits by Save.
			_isInit = false;
			GTAllComputerGroupsViewModel vm = Ioc.Default.GetService<GTAllComputerGroupsViewModel>();
			vm?.FetchData();
			_isInit = true;
		}

		private static bool FieldContains(string fieldText, string filter)
		{
			// Upper-casing both sides makes the match case-insensitive, e.g. name "pc-01" with
			// filter "Pc" becomes "PC-01" containing "PC"; a null field never matches.
			return fieldText?.ToUpper().Contains(filter.ToUpper()) ?? false;
		}

		private void FilterCmp(object sender, TextChangedEventArgs e)
		{
			if (ComputerList == null) return;
			ICollectionView view = CollectionViewSource.GetDefaultView(ComputerList.ItemsSource);
			// Fewer than three characters shows all rows again, so typing "ab" removes any filter.
			if (FilterBox.Text.Length < 3)
			{
				view.Filter = null;
				return;
			}

			string filter = FilterBox.Text;
			if (filter != "")
				view.Filter = o => o is GTSimpleGroupEntryDto gt && FieldContains(gt.Name, filter);
			else
				view.Filter = null;
		}

		/// <summary>
		/// Depth-first walk of the visual tree that yields each matching node before its
		/// descendants; a null root yields nothing.
		/// </summary>
		private static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
		{
			if (depObj != null)
			{
				for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
				{
					DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
					if (child is T variable)
					{
						yield return variable;
					}

					foreach (T childOfChild in FindVisualChildren<T>(child))
					{
						yield return childOfChild;
					}
				}
			}
		}

		private static void LoadComputerGroup(object recipient, GTXmlImportedMsg obj)
		{
			// Imports the user started do not trigger a reload here.
			if (obj.IsUserImport) return;
			LoadComputerGroup();
		}

		private static void LoadComputerGroup(object recipient = null, object obj = null)
		{
			// Marshalled to the UI thread; groups are fetched before computers so group names are
			// in place when the rows load.
			GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
			{
				FetchData();
				GTComputerGroupEntryViewModel vm = Ioc.Default.GetService<GTComputerGroupEntryViewModel>();
				vm?.LoadAllComputers(true);
			});
		}

		private void Save(object sender, RoutedEventArgs e)
		{
			//skip if initializing
			if (!_isInit) return;
			// Only the user's own edits save: a focused box or check box, or a combo box whose
			// drop-down is open; rows being built fire their events too.
			if (sender is TextBox { IsFocused: false } || sender is CheckBox { IsFocused: false } || sender is ComboBox { IsDropDownOpen: false }) return;
			if (!(sender is Control btn)) return;

			GTSimpleGroupEntryDto ctx = btn.DataContext as GTSimpleGroupEntryDto;
			if (ctx == null) return;

			// Rows without a name are not saved.
			if (ctx.Name.IsEmpty()) return;

			//search in mappings for new group
			long gid = -1;
			// The entered group name is matched case-insensitively, so "servers" finds "Servers";
			// if no group matches, First throws, the catch swallows it and gid stays -1.
			try
			{
				gid = GTDataBase.GetInstance().GetAllComputerGroups().First(x => string.Equals(x.TxtComputerGroupName, ctx.GroupName, StringComparison.OrdinalIgnoreCase)).IntComputerGroupId;
			}
			catch { }

			if (ctx.GroupId != gid)
				ctx.GroupId = gid;

			//and save to mapping
			GTSimpleGroupEntryDto ret = Ioc.Default.GetService<GTComputerGroupEntryViewModel>()?.OnSave(ctx.Id);
			if (ret == null) return;
			// Finds the buttons tagged with the saved row's id; the loop skips the control that
			// raised the event and shows the rest only when the id is not 0.
			IEnumerable<Button> btns = FindVisualChildren<Button>(this).Where(x => x.Tag != null && x.Tag.ToString() == ret.Id.ToString());

			foreach (Button b in btns.Where(a => !Equals(a, btn)))
			{
				b.Visibility = ret.Id != 0 ? Visibility.Visible : Visibility.Collapsed;
			}
		}
	}
}
