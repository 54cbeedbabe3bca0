/*
 * Manages the satellite sync servers listed under the main server: it shows them, edits the
 * selected satellite's config and sends service commands. Selecting a satellite reads its config
 * using the main server name and hooks change handlers. After that, each edit is written to file
 * in the background, and leaving a satellite saves its pending changes at once. Sync, restart and
 * stop each open their own SignalR hub connection to the main server. Messenger registrations
 * reload the whole list after a database load, and refetch only satellite configs on a new sync
 * server config message.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GARDENOR.Configurator.UI.Controls.Dialogs;
using GARDENOR.Messages;
using GARDENOR.Shared.UI.Generics;
using GARDENOR.Shared.ViewModel.Controls;
using GARDENOR.ViewModel;
using Microsoft.AspNetCore.SignalR.Client;
using NLog;
using PostSharp.Patterns.Threading;
using Shared.DB.DTO;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls.SyncServers
{
    /// <summary>
    /// Interaction logic for GTSatSyncServerControl.xaml
    /// </summary>
    public partial class GTSatSyncServerControl 
    {
        /// <summary>
        /// Used for debug logs of failed file opening and error logs of failed hub calls.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="GTSatSyncServerControl"/> class.
        /// </summary>
        public GTSatSyncServerControl() : base(1)
        {
            this.InitializeComponent();
            // Points the help browser at the satellite page while this control is shown.
            GTMessenger.Send(new GTHelpBrowseMessage("sat_act.html"));

            // Only satellite configs are refetched here; the main server and list are kept.
            GTMessenger.Register<GTNewSyncServerConfigMessage>(this, FetchSatConfigs);
            GTMessenger.Register<GTDatabaseLoaded>(this, Reload);

            // Reload ignores its message argument, so null is enough for the first load.
            Reload(this,null);
        }

        private void OpenFile(object sender, MouseButtonEventArgs e)
        {
            // Single clicks are left to the grid for selection; only a double click opens a file.
            if(e.ClickCount != 2)
                return;
            // The clicked TextBlock's text is taken as the config file name under the share path
            // below.
            var text = e.OriginalSource as TextBlock;
            if(text == null || text.Text.IsEmpty())
                return;
            var main = (this.DataContext as GTSyncServerResourceViewModel)?.MainServer;
            if(main == null || main.TxtServername.IsEmpty())
                return;

            // The file is read over the admin share of the main server, e.g.
            // "\\srv1\GTSTARTER\installdepot\gardenor-service-latest\conf\sat.conf" for server "srv1".
            var file = $"\\\\{main.TxtServername}\\GTSTARTER\\installdepot\\gardenor-service-latest\\conf\\{text.Text}";

            try
            {
                // Opening the quoted path lets the shell pick the program for the file type.
                Process.Start($"\"{file}\"");
            }
            catch(Exception ex0)
            {
                Logger.Debug(ex0);
                try
                {
                    // If the shell cannot open it, Notepad is tried with the same quoted path; a
                    // second failure is only logged.
                    var info = new ProcessStartInfo(Environment.ExpandEnvironmentVariables("%windir%\\system32\\notepad.exe"))
                               {
                                   Arguments = $"\"{file}\""
                               };
                    Process.Start(info);
                }
                catch(Exception ex1)
                {
                    Logger.Debug(ex1);
                }
            }
            // Marked handled once a file open was tried, whether or not it succeeded.
            e.Handled = true;
        }

        private void AddSatConfig(object sender, RoutedEventArgs e)
        {
            // Satellite creation happens in a flyout at the top of the window, not in this
            // control.
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTCreateSatConfig()));
        }

        /// <summary>
        /// Each call builds, starts, invokes and stops its own hub connection, passing the server
        /// name as the only argument. The endpoint is "satellite" for commands to satellites and
        /// "main" for the main service.
        /// </summary>
        private async Task InvokeServiceMethod(string serverName, string methodName, string endpoint = "satellite")
        {
            var main = (this.DataContext as GTSyncServerResourceViewModel)?.MainServer;
            if(main == null)
                return;
            var restApi = main.RestBase;
            if(restApi.IsEmpty())
                restApi = "http://" + main.TxtServername + ":8092";

            try
            {
                var con = new HubConnectionBuilder().WithUrl(restApi + "/" + endpoint).Build();
                await con.StartAsync();
                await con.InvokeAsync(methodName, serverName);
                await con.StopAsync();
            }
            catch(Exception ex)
            {
                // Errors are logged, not shown, with the method lowercased, e.g. "Could not
                // restart satellite".
                Logger.Error("Could not {0} satellite. Error: {1}",methodName.ToLower(), ex);
            }
        }

        private void OnSatSelected(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var model = this.DataContext as GTSyncServerResourceViewModel;
            if(model == null)
                return;

            // The satellite left is saved before the new one is read.
            SaveLastSelected(model, e);
            // No selection hides the editor pane behind the splitter.
            var current = Satellites.SelectedItem as GTSatServer;
            if(current == null)
                Splitter.Visibility = Visibility.Collapsed;
            else
            {
                // The file is read again on every selection, so the editor shows the current file
                // content.
                current.SatConfig.ReadConfigFile(model.MainServer?.TxtServername);
                foreach(var item in current.SatConfig)
                {
                    // Removing before adding keeps a single handler per item when a satellite is
                    // selected again. The weak manager does not keep this control alive through
                    // the items.
                    WeakEventManager<GTSyncServerConfigItem,PropertyChangedEventArgs>.RemoveHandler(item, "PropertyChanged", OnChanged);
                    WeakEventManager<GTSyncServerConfigItem,PropertyChangedEventArgs>.AddHandler(item, "PropertyChanged", OnChanged);
                }
                // An active satellite's name left in its field is saved as the values are, once its
                // file name follows it (a passive one's follows its share name, a value).
                PropertyChangedEventManager.RemoveHandler(current.SatConfig, OnChanged, nameof(current.SatConfig.ConfigFileName));
                if(current.IsActive)
                    PropertyChangedEventManager.AddHandler(current.SatConfig, OnChanged, nameof(current.SatConfig.ConfigFileName));
                // A new editor is built for each selection, bound to the selected satellite.
                SatContent.Content = new GTEditSatConfig(current);
                Splitter.Visibility = Visibility.Visible;
            }
        }

        private void OnChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to the Changed flag itself do not trigger a save.
            if(e.PropertyName=="Changed")
                return;
            var model = this.DataContext as GTSyncServerResourceViewModel;
            if(model == null)
                return;

            var current = Satellites.SelectedItem as GTSatServer;
            if(current == null)
                return;
            // No save while the file is still being read, or when neither the config nor any item
            // is marked changed; a new name (its file name) is a change.
            if(current.SatConfig._readRunning || e.PropertyName != nameof(current.SatConfig.ConfigFileName) && current.SatConfig.All(x => !x.Changed)&&!current.SatConfig.Changed)
                return;
            // An empty name is not saved, as the dialog that creates a satellite refuses it.
            if(current.SatConfig.ServerName.IsEmpty())
                return;
            // Every accepted property change leads to a full file save.
            DoSave(current, model);
        }

        /// <summary>
        /// Writing the file runs off the UI thread so that network share access does not freeze the
        /// screen. The row then takes the record written, on the UI thread.
        /// </summary>
        [Background]
        private void DoSave(GTSatServer sat, GTSyncServerResourceViewModel model)
        {
            // A null record from the save leaves the row's record as it was.
            Task.Run(() =>
            {
                var dto = sat.SatConfig.SaveAsFile(model.MainServer.TxtServername);
                if(dto != null)
                    GTDispatcherHelper.CheckBeginInvokeOnUI(() => sat.SyncServerDto = dto);
            });
        }

        private void Reload(object recipient, GTDatabaseLoaded message)
        {
            (this.DataContext as GTSyncServerResourceViewModel)?.FetchData();
            // Shows the local time of the last full reload.
            LastUpdate.Text = $"{DateTime.Now}";
        }

        private void FetchSatConfigs(object recipient, GTNewSyncServerConfigMessage message)
        {
            var model = this.DataContext as GTSyncServerResourceViewModel;
            if(model == null)
                return;
            model.FetchSatelliteConfigs();
        }

        /// <summary>
        /// Unlike DoSave, this save runs on the UI thread and completes before the new selection's
        /// file is read.
        /// </summary>
        private void SaveLastSelected(GTSyncServerResourceViewModel model, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only acts when a satellite was deselected and it or one of its items has unsaved
            // changes, and it has a name.
            if(e.RemovedItems.Count < 1 || !(e.RemovedItems[0] is GTSatServer gridSelected))
                return;
            if(gridSelected.SatConfig.All(x => !x.Changed) && !gridSelected.SatConfig.Changed || gridSelected.SatConfig.ServerName.IsEmpty())
                return;

            // The main server may be null here; it is passed on as is.
            var dto = gridSelected.SatConfig.SaveAsFile(model.MainServer?.TxtServername);
            // The row takes the record returned by the save, even a null one.
            gridSelected.SyncServerDto = dto;
        }

        /// <summary>
        /// The handlers below do not wait for the hub call, so the button returns at once. Failures
        /// show up only in the log.
        /// </summary>
        private void SyncSat(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if(button == null)
                return;
            var sat = button.DataContext as GTSatServer;
            if(sat == null)
                return;

            // An active satellite is told to sync through its own hub. A passive one is synced by
            // the main service over its share, through the "main" endpoint.
            if(sat.IsActive)
                InvokeServiceMethod(sat.SyncServerDto.TxtServername, "SyncSat").ConfigureAwait(false);
            else
                InvokeServiceMethod(sat.SyncServerDto.TxtServername, "SyncSatShare", "main").ConfigureAwait(false);
        }

        private void RestartSat(object sender, RoutedEventArgs e)
        {
            if(!(sender is Button button))
                return;
            if(!(button.DataContext is GTSatServer sat))
                return;
            // Restart goes to the satellite hub under the satellite's server name.
            InvokeServiceMethod(sat.SyncServerDto.TxtServername, "Restart").ConfigureAwait(false);
        }

        private void StopSat(object sender, RoutedEventArgs e)
        {
            if(!(sender is Button button))
                return;
            if(!(button.DataContext is GTSatServer sat))
                return;
            // Stop goes to the same hub as restart.
            InvokeServiceMethod(sat.SyncServerDto.TxtServername, "Stop").ConfigureAwait(false);
        }

        private void RestoreSatConfig(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if(button == null)
                return;
            var sat = button.DataContext as GTSatServer;
            if(sat == null)
                return;
            var model = this.DataContext as GTSyncServerResourceViewModel;
            if(model == null)
                return;
            // Restoring needs the main server name to locate the file.
            if(model.MainServer == null) return;
            sat.SyncServerDto.RestoreConfigFile(model.MainServer.TxtServername);
        }

        private void DeleteSat(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if(button == null)
                return;
            var sat = button.DataContext as GTSatServer;
            if(sat == null)
                return;

            var model = this.DataContext as GTSyncServerResourceViewModel;
            var server = model?.MainServer;
            if(server == null)
                return;
            // Title and text keys depend on whether the satellite is active; the satellite's
            // server name goes into the message.
            GTMessenger.Send(new GTAskUserMessage(sat.IsActive?"Global_Warning_Title": "Global_Delete", sat.IsActive ? "SyncServer_Active_Delete_Warning" : "SyncServer_Passive_Delete_Warning", "", sat.SyncServerDto.TxtServername,
                    MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                    ret =>
                    {
                        // Any answer other than Negative goes on to delete.
                        if(ret == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative)
                            return;
                        // The row and editor are cleared before the satellite itself is deleted.
                        model.SatServer.Remove(sat);
                        SatContent.Content = null;
                        sat.SyncServerDto.DeleteSatellite(server, sat.IsActive);
                    }, GTAskUserMessage.YesNoDialogSettings));

        }
    }
}
