/*
 * Dialog for creating a new satellite server configuration. It hosts an active and a passive
 * satellite editor in two content slots, and the toggle switch picks which one is saved. The
 * constructor sets up the help browser and opens the active-satellite help page, then collapses
 * the help expander after remembering its first state. Close restores that state, sends the
 * top-flyout message and moves help back to the satellite overview page. Save checks the chosen
 * editor's view model, writes it to a file and refreshes the resource view model before closing,
 * while failures show an error and keep the dialog open.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Shared.ViewModel.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Threading;
using Shared.Threading;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    public partial class GTCreateSatConfig
    {
        readonly bool _baseExpanded;

        public GTCreateSatConfig()
        {
            InitializeComponent();
            Init(HelpBrowser);
            GTMessenger.Send(new GTHelpBrowseMessage("sat_act_add.html"));
            ActiveSatControl.Content = new GTActiveSatControl(new GTActiveSatConfigViewModel());
            PassiveSatControl.Content = new GTPassiveSatControl(new GTPassiveSatConfigViewModel());
            // The state is read before the expander is forced shut, so Close can restore what the
            // XAML declared.
            _baseExpanded = HelpExpander.IsExpanded;
            HelpExpander.IsExpanded = false;
        }

        void Abort(object sender, RoutedEventArgs e)
        {
            Close();
        }

        [Dispatched]
        void Close() => GTDispatcherHelper.InvokeOnUI(() =>
        {
            HelpExpander.IsExpanded = _baseExpanded;
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top));
            GTMessenger.Send(new GTHelpBrowseMessage("sat_act.html"));
        });

        void DoSave(ContentControl control)
        {
            // If either type check fails, nothing happens and no message is shown.
            if (control.Content is not UserControl ctrl) return;
            if (ctrl.DataContext is not GTBaseServerConfigViewModel context) return;
            if (context.ServerName.IsEmpty())
            {
                GTMessenger.Send(new GTAskUserMessage("Global_Error", "SyncServer_SaveError_NoName")
                    {IgnoreWebBrowser = true});
                return;
            }

            var resViewModel = Ioc.Default.GetService<GTSyncServerResourceViewModel>();
            // When the resource view model or its main server is missing, null is passed as the
            // main server name.
            var res = context.SaveAsFile(resViewModel?.MainServer?.TxtServername);
            // A null result from SaveAsFile means the write failed, so the dialog stays open.
            if (res == null)
            {
                GTMessenger.Send(new GTAskUserMessage("Global_Error", "SyncServer_SaveError")
                    {IgnoreWebBrowser = true});
                return;
            }

            // The server list is refreshed before closing so the new satellite shows up.
            resViewModel?.FetchData(false);
            Close();
        }

        void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            // A collapsed expander leaves the column at a fixed 26 pixels.
            BrowserGrid.Width = new GridLength(26.0);
        }

        void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            // Expanded, the column takes a 5-star share of the width but never more than 450
            // pixels.
            BrowserGrid.Width = new GridLength(5, GridUnitType.Star);
            BrowserGrid.MaxWidth = 450;
        }

        void Save(object sender, RoutedEventArgs e)
        {
            // On means active, so the active editor's configuration is saved; off saves the
            // passive one.
            DoSave(Switch.IsOn ? ActiveSatControl : PassiveSatControl);
        }

        void Switch_OnToggled(object sender, RoutedEventArgs e)
        {
            // The help page follows the switch so it matches the editor that Save will use.
            GTMessenger.Send(new GTHelpBrowseMessage(Switch.IsOn ? "sat_act_add.html" : "sat_pass_add.html"));
        }
    }
}
