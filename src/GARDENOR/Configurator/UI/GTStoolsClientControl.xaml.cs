/*
 * Configuration page for one client. The constructor shows the parent-id path switch and the
 * client name, and enables the auth provider controls only for id 1. It fetches data into a view
 * model and fetches again on each database-loaded message. A dropped file is passed to that view
 * model, and a toggle switched on asks the user to confirm.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;


namespace GARDENOR.Configurator.UI
{
	public partial class GTStoolsClientControl : GTUserControl
	{
		/// <summary>
		/// Builds the configurator page for one client. Parent ids become the path switch, e.g. [3,
		/// 7, 12] gives "-gardenor:units=3,7,12".
		/// </summary>
		public GTStoolsClientControl(long id, global::Shared.DB.Enums.GTAccessGroupType type, string name, List<long> parentIdList = null)
			: base(id, type)
		{
			InitializeComponent();

			// With no parent list, PathIds keeps its text from markup.
			if (null != parentIdList)
				PathIds.Text = "-gardenor:units=" + string.Join(",", parentIdList.ToArray());

			NameBox.Header = name;
			if (1 != id)
			{
				AuthProvider.IsEnabled = false;
				AuthProviderConfig.IsEnabled = false;
			}

			// Each GTDatabaseLoaded message runs FetchData again, so the page refreshes after a
			// database reload.
			GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);

			//Fetch data from the database
			FetchData();
			GTMessenger.Send(new GTHelpBrowseMessage("config_gardenor.html"));
		}

		private void AuthProviderConfig_OnPreviewDragOver(object sender, DragEventArgs e)
		{
			e.Handled = true;
		}

		private void Config_OnDrop(object sender, DragEventArgs e)
		{
			// Drops that carry no files are ignored. Of several dropped files, only the first is
			// used.
			if (!e.Data.GetDataPresent(DataFormats.FileDrop)) return;
			var files = (string[])e.Data.GetData(DataFormats.FileDrop);
			if (null == files) return;

			(DataContext as GTStoolsClientViewModel)?.ChangeProviderConfig(files[0]);
		}

		#region Private methods
		private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
		{
			// A view model is created only when none is set, so later fetches reuse it.
			if (null == DataContext) DataContext = new GTStoolsClientViewModel();
			(DataContext as GTStoolsClientViewModel)?.FetchData(this._id, this._type);
		}

		private void WarnUser(object sender, EventArgs e)
		{
			// The value loaded while the page is built is no switch of the admin's.
			if (!(sender is ToggleSwitch { IsLoaded: true } toggleSwitch)) return;
			// Only switching on needs confirmation. Any answer other than Affirmative turns the
			// switch back off.
			if (toggleSwitch.IsOn)
			{
				GTMessenger.Send(new GTAskUserMessage("Global_Warning_Title",
					"Client_Settings_Admin_Warning_Delete_Client",
					Array.Empty<object>(),
					GTAppUtil.GetAppSystem(),
					MessageDialogStyle.AffirmativeAndNegative,
					ret => { if (ret != MessageDialogResult.Affirmative) toggleSwitch.IsOn = false; }));
			}
		}
		#endregion
	}
}
