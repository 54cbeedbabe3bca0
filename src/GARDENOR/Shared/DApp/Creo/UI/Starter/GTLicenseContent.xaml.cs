/*
 * Shows license servers and license use for a Creo project, with panels and buttons shown or
 * collapsed according to user rights, the LicCalc flag and system settings. The server list is
 * filtered to the project's configured servers, and FetchData asks the view model for server
 * status. LicAnalyze runs in a progress dialog: it re-evaluates the project's license settings,
 * queries each configured server, and after each reply passes the results to the view model's
 * CalcLics on the UI dispatcher. Borrow opens GTBorrowLicenses in a flyout with the same model.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.DependencyInjection;
using Database.Model.System;
using Database.Model.Templates.System;
using GARDENOR.Core.DApp.Creo;
using GARDENOR.Shared.DApp.Creo.License;
using GARDENOR.Shared.Messages;
using GARDENOR.ViewModel;
using Shared;
using Shared.Const;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Shared.DApp.Creo.UI.Starter
{
    /// <summary> Interaction logic for GTLicenseContent.xaml </summary>
    public partial class GTLicenseContent : UserControl
    {
        private readonly GTCreoInfoViewModel _model;
        /// <inheritdoc />
        public GTLicenseContent(GTCreoInfoViewModel model)
        {
            InitializeComponent();
            DataContext = model.LicenseViewModel;
            BorrowButtton.Visibility = GTGlobals.UserRights.CanBorrowLicenses ? Visibility.Visible : Visibility.Collapsed;
            ServerPanel.Visibility = GTGlobals.UserRights.CanSeeLicenses ? Visibility.Visible : Visibility.Collapsed;
            LicPanel.Visibility = GTGlobals.UserRights.CanSeeLicenses ? Visibility.Visible : Visibility.Collapsed;

            if (model.LicCalc)
            {
                FreeLicText.Visibility = Visibility.Visible;
                LicAnalyzeButtton.Visibility = Visibility.Visible;
            }
            else
            {
                FreeLicText.Visibility = Visibility.Collapsed;
                LicAnalyzeButtton.Visibility = Visibility.Collapsed;
                LastAnalyse.Text = string.Empty;
            }

            // Runs after the LicCalc branch, so users without CanSeeLicenses never get the
            // free-license text or the analyze button, even when LicCalc is set.
            if (!GTGlobals.UserRights.CanSeeLicenses)
            {
                FreeLicText.Visibility = Visibility.Collapsed;
                LicAnalyzeButtton.Visibility = Visibility.Collapsed;
            }

            // This decision comes last, so it overrides the CanSeeLicenses value given to LicPanel
            // above. A missing Creo system env makes the comparison false and shows the panel
            // without tooltip.
            if (GTGlobals.SystemEnvHandler.GetSysEnv<IGTCreoSystemEnvs>()?.GetUsedBy == GTYesNo.Yes)
            {
                LicPanel.Visibility = Visibility.Visible;
                LicPanelWithoutTooltip.Visibility = Visibility.Collapsed;
            }
            else
            {
                LicPanel.Visibility = Visibility.Collapsed;
                LicPanelWithoutTooltip.Visibility = Visibility.Visible;
            }

            // _model is assigned before the filter is attached, because setting Filter can run
            // FilterServer at once, and FilterServer reads _model.
            _model = model;
            // enable filtering on the view within this viewmodel
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(SrvView.ItemsSource);
            if (view != null) view.Filter = FilterServer;
            FetchData();
        }

        /// <summary>
        /// Fetchs the server status.
        /// </summary>
        public void FetchData()
        {
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                (DataContext as GTLicenseContextViewModel)?.SetServerStatus();
            });
        }

        private void Borrow(object sender, RoutedEventArgs e)
        {
            // Opens the borrow dialog with the same view model; GTBorrowLicenses closes it by
            // sending the same flyout message with false.
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, true, new GTBorrowLicenses(_model), null));
        }

        /// <summary>
        /// Keeps a server only when its name is among the project's semicolon-separated LicServers,
        /// compared in lower case. With LicServers "SrvA;srvB", an entry named "SRVB" is kept and
        /// "SrvC" is hidden. Non-server items, a collected project or empty LicServers hide
        /// everything.
        /// </summary>
        private bool FilterServer(object obj)
        {
            if (obj is not GTPtcLicServer lic) return false;

            _model.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) return false;

            string srvs = prj.App.LicServers;
            bool empty = srvs?.IsEmpty() ?? true;
            return !empty && prj.App.LicServers.ToLower().Split(';').Contains(lic.Name.ToLower());
        }

        private void LicAnalyze(Object sender, RoutedEventArgs e)
        {
            _model.Prj.TryGetTarget(out GTCreoProject prj);
            if (prj == null) return;

            if (prj.App.LicServers.IsEmpty())
                return;

            // The delegate is passed with the dialog message as its work. UI changes inside it go
            // through GTDispatcherHelper, while progress updates are sent as messages.
            GTMessenger.Send(new GTOpenProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze, GTLangUtil.GetTranslation("PTC_Lic_Analyze_Title"), GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail"), () =>
            {
                GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    (DataContext as GTLicenseContextViewModel)?.ClearLics();
                });

                prj.App.EvaluateLicenseSettings();
                _model.Features = prj.App.Features;
                GTPtcLicServerViewModel viewModel = Ioc.Default.GetService<GTPtcLicServerViewModel>() ?? new GTPtcLicServerViewModel();
                // Empty entries are dropped, and if none remain the loop never runs. Progress
                // moves in steps of 1/n and is reported before each request, e.g. 4 servers report
                // 0.25, 0.5, 0.75 and 1.0.
                string[] servers = prj.App.LicServers.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze,
                    GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail_Number", servers.Length), 0));
                int i = 1;
                double increment = 1d / servers.Length;
                foreach (string srv in servers)
                {
                    Stopwatch srvWatch = Stopwatch.StartNew();
                    try
                    {
                        // First throws when no known server has this name, and the empty catch
                        // then skips the server. Because i is only incremented after
                        // RequestLicense returns, the next server reuses the same counter.
                        GTPtcLicServer server = viewModel.First(x => string.Equals(x.Name, srv, StringComparison.OrdinalIgnoreCase));
                        GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze,
                            GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail_Progress", i, servers.Length, server.Name), i * increment));
                        Database.Model.Templates.System.IGTCreoSystemEnvs sys = GTGlobals.SystemEnvHandler.GetSysEnv<IGTCreoSystemEnvs>();
                        server.RequestLicense(prj.App.BaseLics,
                            prj.App.Features,
                            prj.App.AppDefinition.Strategy.GetPfPlStatus(),
                            prj.App.GetLicResFile(),
                            sys.TimeoutFlexServer.AsMilliseconds());
                        i++;

                        GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            bool licExt = prj.SysEnv.GetLicExtensions == GTYesNo.Yes;
                            bool calLicExt = prj.SysEnv.CalLicExtensions == GTYesNo.Yes;

                            (DataContext as GTLicenseContextViewModel)?.CalcLics(server, _model.Features,
                                licExt, calLicExt, GTGlobals.SystemEnvHandler.GetSysEnv<IGTCreoSystemEnvs>().DupGroup == GTYesNo.Yes,
                                _model.IsBorrowed);

                            // Same rule as in the constructor, but here the panel with tooltip
                            // also needs at least one user in the computed results.
                            if (GTGlobals.SystemEnvHandler.GetSysEnv<IGTCreoSystemEnvs>().GetUsedBy == GTYesNo.Yes && _model.LicenseViewModel.HasAnyUsers())
                            {
                                LicPanel.Visibility = Visibility.Visible;
                                LicPanelWithoutTooltip.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                LicPanel.Visibility = Visibility.Collapsed;
                                LicPanelWithoutTooltip.Visibility = Visibility.Visible;
                            }

                            // The stopwatch is stopped inside this UI callback, so the measured
                            // time includes the wait for the dispatcher as well as the server
                            // request.
                            srvWatch.Stop();
                            // Response times appear only with the gardenor:debug command-line
                            // argument. Otherwise they are cleared.
                            bool showResponse = GTAbstractGlobals.CmdArgs.ContainsKey("gardenor:debug");
                            server.ResponseTime = showResponse ? OptimalTimeFormat(srvWatch.Elapsed) : string.Empty;
                        });
                    }
                    catch
                    {
                    }
                }

                GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    (DataContext as GTLicenseContextViewModel)?.LicMightChanged();
                });

                GTMessenger.Send(new GTCloseProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze));
            }));
        }

        /// <summary>
        /// Clearing the selection on every change keeps the grid display-only.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as DataGrid)?.UnselectAllCells();
        }

        /// <summary>
        /// Shows minutes only when the Minutes component is non-zero and always pads milliseconds
        /// to three digits: 75.042 s gives "1 min 15.042 sec" and 3.5 s gives "3.500 sec".
        /// </summary>
        private string OptimalTimeFormat(TimeSpan srvWatchElapsed)
        {
            return srvWatchElapsed.Minutes != 0 ?
                $"{srvWatchElapsed.Minutes} min {srvWatchElapsed.Seconds}.{srvWatchElapsed.Milliseconds:000} sec" :
                $"{srvWatchElapsed.Seconds}.{srvWatchElapsed.Milliseconds:000} sec";
        }
        /// <summary>
        /// Same forwarding as in GTConfigTkName, but the event goes straight to the named Scrolii
        /// element.
        /// </summary>
        private void SearchModeConfig_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent, Source = e.Source
            };

            e.Handled = true;
            Scrolii?.RaiseEvent(eventArg);
        }
    }
}
