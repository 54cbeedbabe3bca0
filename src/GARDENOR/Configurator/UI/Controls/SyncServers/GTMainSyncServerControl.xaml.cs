/*
 * Manages the main sync server: it shows the server from the shared GTSyncServerResourceViewModel,
 * opens its configuration files, saves or restores its settings, opens an edit flyout, and
 * restarts or stops it through a SignalR hub. Each handler reads MainServer from the DataContext
 * again and does nothing when it is missing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Microsoft.AspNetCore.SignalR.Client;
using MahApps.Metro.IconPacks;
using Newtonsoft.Json;
using NLog;
using Shared.DB.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Extensions;
using Shared.DB.DTO;

namespace GARDENOR.Configurator.UI.Controls.SyncServers
{
	/// <summary>
	/// Interaction logic for GTMainSyncServerControl.xaml
	/// </summary>
	public partial class GTMainSyncServerControl : GTUserControl
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public GTMainSyncServerControl() : base(1, GTAccessGroupType.Standard)
		{
			InitializeComponent();
			// DataContext has to be set first, because the fetch and the read-only check below
			// read the view model from it.
			DataContext = Ioc.Default.GetService<GTSyncServerResourceViewModel>();

			GTMessenger.Send(new GTHelpBrowseMessage("sat_main.html"));
			var vm = DataContext as GTSyncServerResourceViewModel;
			vm?.FetchData(true);

			var mainServer = vm?.MainServer;
			// Without TxtPath the web API box stays read-only, and Save also refuses to store such
			// a server.
			if (mainServer?.TxtPath == null)
				webApi.IsReadOnly = true;
		}

		private void EditServerConfig(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as GTSyncServerResourceViewModel;
			var mainServer = vm?.MainServer;

			if (mainServer == null)
				return;

			GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTEditMainServerConfig(mainServer.TxtServername), null));
		}

		private async Task InvokeServiceMethod(GTSyncServerDto mainServer, string methodName)
		{
			var restApi = mainServer.RestBase;
			if (restApi.IsEmpty())
				restApi = @"http://" + mainServer.TxtServername + ":8092";

			try
			{
				// Each call opens a new hub connection, invokes the named method with the server
				// name and stops it; failures are logged, e.g. "Could not restart main server".
				var con = new HubConnectionBuilder().WithUrl(restApi + @"/main").Build();
				await con.StartAsync();
				await con.InvokeAsync(methodName, mainServer.TxtServername);
				await con.StopAsync();
			}
			catch (Exception ex)
			{
				Logger.Error("Could not {0} main server. Error: {1}", methodName.ToLower(), ex);
			}
		}

		private void OpenFile(object sender, MouseButtonEventArgs e)
		{
			// Only double-clicks on a TextBlock with text open a file.
			if (!(e.ClickCount == 2))
				return;
			var file = e.OriginalSource as TextBlock;
			if (file?.Text.IsEmpty() != false)
				return;
			var vm = DataContext as GTSyncServerResourceViewModel;
			var server = vm?.MainServer;
			if (server?.TxtServername.IsEmpty() != false)
				return;

			// Builds a UNC path on the server, so "app.conf" on "srv1" becomes
			// \\srv1\GTSTARTER\installdepot\gardenor-service-latest\conf\app.conf.
			var fileName = @"\\" + server.TxtServername + @"\GTSTARTER\installdepot\gardenor-service-latest\conf\" + file.Text;
			try
			{
				// The path is first opened through its file association; if that throws, Notepad
				// from the Windows system32 folder is tried, and a second failure is only logged.
				Process.Start("\"" + fileName + "\"");
			}
			catch (Exception ex)
			{
				Logger.Debug(ex);
				try
				{
					var psi = new ProcessStartInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "system32", "notepad.exe"))
					{
						Arguments = "\"" + fileName + "\""
					};
					Process.Start(psi);
				}
				catch (Exception ex2)
				{
					Logger.Debug(ex2);
				}
			}
			e.Handled = true;
		}

		private void RestartMainServer(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as GTSyncServerResourceViewModel;
			var mainServer = vm?.MainServer;

			if (mainServer == null)
				return;


			// The task is not awaited, so the click returns at once and any failure is only logged
			// inside InvokeServiceMethod.
			InvokeServiceMethod(mainServer, "Restart").ConfigureAwait(false);
		}

		private void RestoreServerConfig(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as GTSyncServerResourceViewModel;
			var mainServer = vm?.MainServer;

			mainServer?.RestoreConfigFile(mainServer.TxtServername);
		}

		private void Save(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as GTSyncServerResourceViewModel;
			var mainServer = vm?.MainServer;

			// Saving goes through the database singleton and only happens when TxtPath is set.
			if (mainServer?.TxtPath != null)
				Shared.DB.GTDataBase.GetInstance().SaveSyncServer(mainServer);
		}

		private void StopMainServer(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as GTSyncServerResourceViewModel;
			var mainServer = vm?.MainServer;

			if (mainServer == null)
				return;


			InvokeServiceMethod(mainServer, "Stop").ConfigureAwait(false);
		}
	}
}
