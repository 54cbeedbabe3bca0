/*
 * Shows SolidWorks license servers and license usage for a project, and lets the user start the
 * license borrowing wizard or analyze the configured servers. The constructor sets panel
 * visibility from user rights and system settings, filters the server list to the names in
 * LicServers and asks the license view model to refresh server status. Analysis runs as the work
 * of a progress dialog: it queries each server in turn, sends progress messages and passes results
 * to GTSolidWorksLicViewModel on the UI thread through GTDispatcherHelper. The project is held
 * weakly, so each action first checks that it is still alive.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.DependencyInjection;
using Database.Model;
using Database.Model.Templates.System;
using Database.Model.System;
using GARDENOR.Core;
using GARDENOR.Core.DApp.SolidWorks;
using GARDENOR.DApp.SolidWorks.License.Data;
using GARDENOR.DApp.SolidWorks.UI.ViewModel;
using GARDENOR.Shared.Messages;
using Shared;
using Shared.Const;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Shared.DApp.SolidWorks.UI.Starter
{
    /// <summary>
    /// Interaction logic for GTSwLicenseContent.xaml
    /// </summary>
    public partial class GTSwLicenseContent
    {
        private readonly GTSolidWorksInfoViewModel _model;
        public GTSwLicenseContent(GTSolidWorksInfoViewModel model)
        {
            InitializeComponent();
            DataContext = model.LicenseViewModel;
            // User rights decide the borrow button and the server and license panels, though later
            // steps may still override LicPanel.
            BorrowButtton.Visibility = GTGlobals.UserRights.CanBorrowLicenses ? Visibility.Visible : Visibility.Collapsed;
            ServerPanel.Visibility = GTGlobals.UserRights.CanSeeLicenses ? Visibility.Visible : Visibility.Collapsed;
            LicPanel.Visibility = GTGlobals.UserRights.CanSeeLicenses ? Visibility.Visible : Visibility.Collapsed;

            // LicCalc shows the free-license text and the analyze button; the rights check below
            // hides them again, so a user without CanSeeLicenses never sees them.
            if (model.LicCalc)
            {
                FreeLicText.Visibility = Visibility.Visible;
                LicAnalyzeButtton.Visibility = Visibility.Visible;
            }
            else
            {
                FreeLicText.Visibility = Visibility.Hidden;
                LicAnalyzeButtton.Visibility = Visibility.Hidden;
                LastAnalyse.Text = string.Empty;
            }

            if (!GTGlobals.UserRights.CanSeeLicenses)
            {
                FreeLicText.Visibility = Visibility.Hidden;
                LicAnalyzeButtton.Visibility = Visibility.Hidden;
            }

            // The used-by setting overrides the LicPanel visibility set from rights above, and
            // after this exactly one of the two license panels is visible.
            if (GTGlobals.SystemEnvHandler.GetSysEnv<IGTSwxSystemEnvs>().GetUsedBy == GTYesNo.Yes)
            {
                LicPanel.Visibility = Visibility.Visible;
                LicPanelWithoutTooltip.Visibility = Visibility.Hidden;
            }
            else
            {
                LicPanel.Visibility = Visibility.Hidden;
                LicPanelWithoutTooltip.Visibility = Visibility.Visible;
            }
            // _model is stored before the filter is attached, because FilterServer reads it
            // whenever the view refreshes.
            _model = model;
            // Filters the default view of SrvView's items; when there is no such view, the list
            // stays unfiltered.
            var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(SrvView.ItemsSource);
            if (collectionView != null) collectionView.Filter = FilterServer;

            FetchData();
        }

        public void FetchData()
        {
            // The status refresh is routed to the UI thread, so FetchData can be called from any
            // thread.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                (DataContext as GTSolidWorksLicViewModel)?.SetServerStatus();
            });
        }

        private void Borrow(object sender, RoutedEventArgs e)
        {
            _model.Prj.TryGetTarget(out GTSolidWorksProject prj);
            if(prj is null) return;

            // The wizard path is CommonProgramFiles\SOLIDWORKS Shared\<release>\swlmwiz.exe; when
            // the file is missing, the error shows the folder that was searched.
            var release = prj.App.GetRelease();
            var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            var path1 = System.IO.Path.Combine(path, "SOLIDWORKS Shared", release);
            var exe = System.IO.Path.Combine(path1, "swlmwiz.exe");
            bool exist = System.IO.File.Exists(exe);
            if (exist)
                Process.Start(exe);
            else
                GTMessenger.Send(new GTAskUserMessage("Global_Error", "Dialog_Sw_License_Manager_Not_Found", null, path1, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative));


        }

        /// <summary>
        /// Keeps only license servers named in the semicolon-separated LicServers, compared in
        /// lower case; for example "SrvA;srvB" admits a server named "SRVB". With no project or no
        /// configured names, nothing is shown.
        /// </summary>
        private bool FilterServer(object obj)
        {
            if (!(obj is GTSolidWorksLicServer s)) return false;

            _model.Prj.TryGetTarget(out GTSolidWorksProject prj);
            if(prj is null) return false;

            if (_model.LicServers is null || _model.LicServers.IsEmpty()) return false;
            var names = _model.LicServers.ToLower()
                .Split(';');
            return names.Contains(s.Name.ToLower());
        }

        private void LicAnalyze(object sender, RoutedEventArgs e)
        {
            _model.Prj.TryGetTarget(out GTSolidWorksProject prj);
            if(prj is null) return;

            if (_model.LicServers.IsEmpty()) return;
            // The progress dialog runs this lambda as its work; the close message at its end
            // dismisses the dialog.
            GTMessenger.Send(new GTOpenProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze, GTLangUtil.GetTranslation("PTC_Lic_Analyze_Title"), GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail"), () =>
            {
                GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    (DataContext as GTSolidWorksLicViewModel)?.ClearLics();
                });
                // Uses the registered server list when the IoC container holds one, else a new
                // instance.
                var licKeepManager = Ioc.Default.GetService<GTSwLicServerViewModel>() ?? new GTSwLicServerViewModel();
                // Empty entries are dropped, so "a;;b" yields two servers and two progress steps.
                var servers=_model.LicServers.Split(new []{';'},StringSplitOptions.RemoveEmptyEntries);
                GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze,GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail_Number",servers.Length),0));
                int i = 1;
                // Each server moves the bar by 1/n: with four servers the first reports 0.25 and
                // the fourth 1.0.
                double singleStep = 1.0/(servers.Length);
                foreach (var srv in servers)
                {
                    var srvWatch = Stopwatch.StartNew();
                    try
                    {
                        // First throws when no known server has this name; that and any failure in
                        // the request land in the empty catch, which skips this server.
                        var usedServer = licKeepManager.First(x => string.Equals(x.Name, srv, StringComparison.OrdinalIgnoreCase));
                        GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze,GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail_Progress",i,servers.Length,usedServer.Name), i*singleStep));
                        var env = GTGlobals.SystemEnvHandler.GetSysEnv<IGTSwxSystemEnvs>();
                        // The query uses the app's lmutil executable and the FlexNet timeout from
                        // system settings, converted to milliseconds.
                        usedServer.RequestLicense(prj.App.GetLmUtilExe(), env.TimeoutFlexNetServer.AsMilliseconds());
                        i++;
                        // License counting, panel switching and the response time are handled in
                        // this UI callback; the stopwatch is stopped inside it, so the time
                        // includes any wait before the callback runs.
                        GTDispatcherHelper.CheckBeginInvokeOnUI(()=>
                        {
                            (DataContext as GTSolidWorksLicViewModel)?.CalcLics(usedServer,_model.IsBorrowed);
                            if (GTGlobals.SystemEnvHandler.GetSysEnv<IGTSwxSystemEnvs>().GetUsedBy == GTYesNo.Yes && _model.LicenseViewModel.HasAnyUsers())
                            {
                                LicPanel.Visibility = Visibility.Visible;
                                LicPanelWithoutTooltip.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                LicPanel.Visibility = Visibility.Hidden;
                                LicPanelWithoutTooltip.Visibility = Visibility.Visible;
                            }
                            srvWatch.Stop();
                            // Response times are shown only when the command line holds
                            // gardenor:debug; otherwise they are cleared.
                            var debug = GTGlobals.CmdArgs.ContainsKey("gardenor:debug");
                            usedServer.ResponseTime = debug?OptimalTimeFormat(srvWatch.Elapsed):string.Empty;
                        });
                    }
                    catch
                    {

                    }
                }

                // After all servers are processed, the view model is told that the licenses may
                // have changed.
                GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    (DataContext as GTSolidWorksLicViewModel)?.LicMightChanged();
                });

                GTMessenger.Send(new GTCloseProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze));
            }));
        }

        /// <summary>
        /// Clears every selection at once, so grid cells never stay selected.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as DataGrid)?.UnselectAllCells();
        }

        /// <summary>
        /// Builds the text from the minutes, seconds and milliseconds parts; for example 2 min 3 s
        /// 450 ms gives "2 min 3.450 sec", and below one minute only the seconds part is written.
        /// </summary>
        private String OptimalTimeFormat(TimeSpan srvWatchElapsed)
        {
            if (srvWatchElapsed.Minutes != 0)
            {
                return $"{srvWatchElapsed.Minutes} min {srvWatchElapsed.Seconds}.{srvWatchElapsed.Milliseconds} sec";

            }

            return $"{srvWatchElapsed.Seconds}.{srvWatchElapsed.Milliseconds} sec";
        }

        /// <summary>
        /// Marks the wheel event handled on the inner control and re-raises a copy as MouseWheel on
        /// Scrolii, so scrolling over it moves the outer view.
        /// </summary>
        private void SearchModeConfig_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MouseWheelEventArgs arg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = e.Source
            };

            e.Handled = true;
            Scrolii?.RaiseEvent(arg);
        }
    }
}
