/*
 * Dialog for editing the main sync server's configuration, which is read from file by server name
 * into the view model taken from the service container. The constructor loads the file, opens the
 * main-config help page, and remembers and then collapses the help expander, which Close restores
 * before requesting the top flyout and the main-server help page. The push list grows by itself:
 * editing a row marks it selected, and once every row is selected an empty row is added, while a
 * row's delete button removes it. Save writes the file, announces a new configuration and closes.
 */
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Shared.ViewModel.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using PostSharp.Patterns.Threading;
using Shared.Threading;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using GARDENOR.Messages;

namespace GARDENOR.Configurator.UI.Controls.Dialogs
{
    public partial class GTEditMainServerConfig
    {
        readonly bool _baseExpanded;
        readonly GTMainServerConfigViewModel _model;

        public GTEditMainServerConfig(string serverName)
        {
            InitializeComponent();
            Init(HelpBrowser);
            GTMessenger.Send(new GTHelpBrowseMessage("sat_main_config.html"));
            // If the container has no such view model, _model is null and the config read below is
            // skipped.
            _model = Ioc.Default.GetService<GTMainServerConfigViewModel>();
            DataContext = _model;
            _model?.DoReadConfigFile(serverName);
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
            GTMessenger.Send(new GTHelpBrowseMessage("sat_main.html"));
        });

        void DeletePushItem(object sender, RoutedEventArgs e)
        {
            if (sender is not Button button) return;
            if (button.DataContext is not GTWhiteListItem item) return;
            // Each delete button's DataContext is its own row item, so only that row is removed.
            _model.PushList.Remove(item);
        }

        void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            BrowserGrid.Width = new GridLength(26.0);
        }

        void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            BrowserGrid.Width = new GridLength(5, GridUnitType.Star);
            BrowserGrid.MaxWidth = 450;
        }

        void PushList_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is not TextBox textBox) return;
            if (textBox.DataContext is not GTWhiteListItem item) return;
            // Typing in a row marks it as used.
            item.IsSelected = true;
            // For example, with three rows all selected a fourth empty row is added, but if any
            // row is still unselected nothing is added.
            if (_model.PushList.Any(x => !x.IsSelected)) return;
            _model.PushList.Add(new GTWhiteListItem(""));
        }

        void Save(object sender, RoutedEventArgs e)
        {
            // The view model is taken from DataContext, not _model, and nothing is saved when it
            // is not of this type.
            if (this.DataContext is not GTMainServerConfigViewModel model) return;
            // A null result means the save failed; the dialog then stays open. The satellites'
            // configurations beside the main server's are read again.
            if (model.SaveAsFile(model.ServerName) == null) return;
            GTMessenger.Send(new GTNewSyncServerConfigMessage());
            Close();
        }
    }
}
