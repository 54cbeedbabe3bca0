/*
 * Shows license server and license panels for a modeling view model, based on the user's license
 * rights and the model's LicCalc and LicGetUsedBy flags. An analyze action walks every license
 * server inside a progress dialog, calling CalcLics and optionally CalcLicUser for each. Each
 * server can be opened in a browser by URL. Wheel scrolling over an inner control is forwarded to
 * Scrolii.
 */
using GARDENOR.Core.DApp.CoCreate.License;
using GARDENOR.Shared.Messages;
using Shared.Const;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using Shared.Extensions;
using System.Windows.Input;

namespace GARDENOR.Shared.DApp.CoCreate.UI.Starter
{
    /// <summary>
    /// Interaktionslogik für GTCedLicenseContent.xaml
    /// </summary>
    public partial class GTCedLicenseContent
    {
        /// <summary>
        /// Kept alongside DataContext so the handlers can reach LicServers and the calculation
        /// methods without casting.
        /// </summary>
        private readonly GTModelingViewModel _model;

        public GTCedLicenseContent(GTModelingViewModel model)
        {
            InitializeComponent();

            DataContext = model;
            _model = model;
            // Rights-based visibility is applied first; the LicCalc, rights and LicGetUsedBy
            // checks below may override it.
            ServerPanel.Visibility = GTGlobals.UserRights.CanSeeLicenses ? Visibility.Visible : Visibility.Collapsed;
            LicPanel.Visibility = GTGlobals.UserRights.CanSeeLicenses ? Visibility.Visible : Visibility.Collapsed;
            if (model.LicCalc)
            {
                LicAnalyzeButtton.Visibility = Visibility.Visible;
            }
            else
            {
                LicAnalyzeButtton.Visibility = Visibility.Collapsed;
                LastAnalyse.Text = string.Empty;
            }
            // Lack of rights hides the analyze button even when LicCalc asked to show it, so this
            // check must follow the LicCalc branch.
            if (!GTGlobals.UserRights.CanSeeLicenses)
                LicAnalyzeButtton.Visibility = Visibility.Collapsed;
            // This overrides the rights-based value set for LicPanel above, so LicPanel's final
            // visibility depends only on LicGetUsedBy.
            if (model.LicGetUsedBy)
            {
                LicPanel.Visibility = Visibility.Visible;
                LicPanelWithoutTooltip.Visibility = Visibility.Collapsed;
            }
            else
            {
                LicPanel.Visibility = Visibility.Collapsed;
                LicPanelWithoutTooltip.Visibility = Visibility.Visible;
            }

        }

        private void LicAnalyze(object sender, RoutedEventArgs e)
        {
            // With no servers nothing is analyzed, and the per-server progress step below never
            // divides by a zero count.
            if (!_model.LicServers.Any()) return;
            GTMessenger.Send(new GTOpenProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze, GTLangUtil.GetTranslation("PTC_Lic_Analyze_Title"), GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail"),
                () =>
                {
                    // Starts the dialog at progress 0 with a detail text that carries the server
                    // count.
                    GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze, GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail_Number", _model.LicServers.Count), 0));
                    var interationCount = 1;
                    // Progress fraction per server: with 4 servers this is 0.25, and 0.25, 0.5,
                    // 0.75 and 1.0 are reported before each server's calculation starts.
                    var addProgress = (double)1 / _model.LicServers.Count;
                    foreach (var server in _model.LicServers)
                    {
                        // A failure on one server is swallowed, so the loop goes on to the next
                        // server and the dialog still closes at the end.
                        try
                        {
                            GTMessenger.Send(new GTShowProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze, GTLangUtil.GetTranslation("PTC_Lic_Analyze_Detail_Progress", interationCount, _model.LicServers.Count, server.Name), interationCount * addProgress));
                            _model.CalcLics(server);
                            // The panel choice is repeated here because LicGetUsedBy is read again
                            // after each server is calculated.
                            if (_model.LicGetUsedBy)
                            {
                                _model.CalcLicUser(server);
                                LicPanel.Visibility = Visibility.Visible;
                                LicPanelWithoutTooltip.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                LicPanel.Visibility = Visibility.Collapsed;
                                LicPanelWithoutTooltip.Visibility = Visibility.Visible;
                            }
                        }
                        catch { }
                        interationCount++;
                    }
                    GTMessenger.Send(new GTCloseProgressDialogMessage(GTShowMessageConst.CreoLicAnalyze));
                }));

        }

        /// <summary>
        /// Clears any selection at once, so the grid only displays rows and keeps nothing selected.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(sender is DataGrid dataGrid)
                dataGrid.UnselectAllCells();
        }

        private void OpenLicServer(object sender, RoutedEventArgs e)
        {
            // Only a Button whose DataContext is a GTCedLicServer is handled.
            if (sender is not Button { DataContext: GTCedLicServer licServer })
                return;

            if (licServer.Name.IsEmpty())
                return;

            // The server name is used as the host with fixed port 17171, and the URL is handed to
            // Process.Start.
            var licenceServer = $"http://{licServer.Name}:17171";
            Process.Start(licenceServer);
        }

        private void SearchModeConfig_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A new args object is raised on Scrolii so the wheel scroll reaches it, while the
            // original event is marked handled and stops here.
            var mouseWheelEventArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = e.Source,
            };

            e.Handled = true;
            Scrolii?.RaiseEvent(mouseWheelEventArgs);

        }
    }
}
