/*
 * Hosts the Creo configuration tabs. The generic base helper builds the four page views, and the
 * AddContentToTabs override places them into their docks. A help-page message is sent for each
 * selected tab. This control's own view model fetches only when a database-loaded message arrives,
 * while a PSF group view model taken from the default Ioc container is asked to fetch right away
 * for the same id and type.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Configurator.ViewModel;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.ViewModel;

namespace GARDENOR.Configurator.UI
{
	/// <summary>
	/// Interaction logic for GTCreoControl.xaml
	/// </summary>
    public partial class GTCreoControl : GTAdminUserControl
	{
		public GTCreoControl(long id, GTAccessGroupType type, string name, GTTreeViewUnitItem item, GTConfigGroup userGroup,
			GTConfigGroup computerGroup) : base(id, type)
		{
			InitializeComponent();
			// Pages are built here before this control's DataContext is assigned on the next line.
			AddContentToTabs<GTCreoApplicationControl, GTCreoCleanupControl, GTCreoStartControl, GTCreoWriteControl, GTCreoViewModel>(
				name, item, userGroup, computerGroup);
			DataContext = new GTCreoViewModel();
			GTMessenger.Register<GTDatabaseLoaded>(this, FetchData);
			// No FetchData call happens in this constructor. If the container returns no
			// GTPsfGroupViewModel, the ?. skips the call.
			Ioc.Default.GetService<GTPsfGroupViewModel>()?.Fetch(_id, _type);
		}

		protected override void AddContentToTabs()
		{
			// Clearing every dock first keeps repeated calls from adding the same page views
			// twice.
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

			// Tab indexes 0 to 3 map to help file names. Any other index sends no message.
			switch (tabControl.SelectedIndex)
			{
				case 0:
					GTMessenger.Send(new GTHelpBrowseMessage("config_creo_app.html"));
					break;
				case 1:
					GTMessenger.Send(new GTHelpBrowseMessage("config_creo_start.html"));
					break;
				case 2:
					GTMessenger.Send(new GTHelpBrowseMessage("config_creo_cleanup.html"));
					break;
				case 3:
					GTMessenger.Send(new GTHelpBrowseMessage("config_creo_write.html"));
					break;
			}
		}

		/// <summary>
		/// Runs only from the GTDatabaseLoaded registration, which always passes the recipient and
		/// message.
		/// </summary>
		private void FetchData(object recipient = null, GTDatabaseLoaded obj = null)
		{
			(DataContext as GTCreoViewModel)?.FetchData(_id, _type);
		}

		private void LoadGroup(object sender, SelectionChangedEventArgs e)
		{
		}

		private void ShowGroupSelection(IEnumerable<string> items)
		{
		}
	}
}
