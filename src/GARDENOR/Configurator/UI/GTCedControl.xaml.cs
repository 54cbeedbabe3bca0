/*
 * Hosts the CED configuration tabs. It creates one view model for the control and has the generic
 * base helper build the page views, typed by the four page controls and the view model type. It
 * then places those views into four docks. On each tab change it sends a help-page message for the
 * selected tab, and it refetches data at construction and whenever a database-loaded message
 * arrives.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.DApp.CoCreate.UI;
using GARDENOR.Shared.UI.Generics;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.ViewModel;

namespace GARDENOR.Configurator.UI
{
	/// <summary>
	/// Interaction logic for GTCedControl.xaml
	/// </summary>
	public partial class GTCedControl : GTAdminUserControl
	{
		public GTCedControl(long id, GTAccessGroupType type, string name, GTTreeViewUnitItem item,
			GTConfigGroup userGroup, GTConfigGroup computerGroup) : base(id, type)
		{
			InitializeComponent();
			// Unlike the Creo control, the DataContext is set before the base helper builds the
			// pages.
			DataContext = new GTCedViewModel();
			// The base helper fills the *DockViews collections that the AddContentToTabs override
			// below copies into the docks.
			AddContentToTabs<GTCedApplicationControl, GTCedCleanupControl, GTCedStartControl, GTCedWriteControl,
				GTCedViewModel>(name, item, userGroup, computerGroup);

			GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);

			FetchData();
		}

		protected override void AddContentToTabs()
		{
			// Clearing every dock first lets this override run more than once without stacking
			// duplicate page controls.
			ApplicationDock.Children.Clear();
			CleanupDock.Children.Clear();
			StartDock.Children.Clear();
			WriteDock.Children.Clear();

			foreach (var userControl in ApplicationDockViews) ApplicationDock.Children.Add(userControl);
			foreach (var userControl in CleanupDockViews) CleanupDock.Children.Add(userControl);
			foreach (var userControl in StartDockViews) StartDock.Children.Add(userControl);
			foreach (var userControl in WriteDockViews) WriteDock.Children.Add(userControl);
		}

		private void Browse(object sender, SelectionChangedEventArgs e)
		{
			if (!(sender is TabControl tabControl)) return;

			// Indexes 0 to 3 each send one help file name. Any other index, including -1 when
			// nothing is selected, sends nothing.
			switch (tabControl.SelectedIndex)
			{
				case 0:
					GTMessenger.Send(new GTHelpBrowseMessage("config_ced_app.html"));
					break;
				case 1:
					GTMessenger.Send(new GTHelpBrowseMessage("config_ced_start.html"));
					break;
				case 2:
					GTMessenger.Send(new GTHelpBrowseMessage("config_ced_cleanup.html"));
					break;
				case 3:
					GTMessenger.Send(new GTHelpBrowseMessage("config_creo_write.html"));
					break;
			}
		}

		/// <summary>
		/// Serves both as the GTDatabaseLoaded handler and as a direct call with the default
		/// arguments. Both paths refetch for the stored id and type.
		/// </summary>
		private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
		{
			(DataContext as GTCedViewModel)?.FetchData(_id, _type);
		}

		private void LoadGroup(object sender, SelectionChangedEventArgs e)
		{
		}

		private void ShowGroupSelection(IEnumerable<string> items)
		{
		}
	}
}
