/*
 * Flyout content that shows one user's project details through a view model built from the user
 * id, and whose close button hides the top flyout from the UI thread.
 */
using System.Windows;
using System.Windows.Controls;
using GARDENOR.ViewModel;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;

namespace GARDENOR.Configurator.UI.Controls.Dialogs;

public partial class GTUserProjectDetails : UserControl
{
    public GTUserProjectDetails(long userId)
    {
        InitializeComponent();
        DataContext = new GTUserProjectDetailsViewModel(userId);
    }

    private void Close(object sender, RoutedEventArgs e)
    {
        GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
        {
            GTMessenger.Send(new GTShowFlyout(GTShowFlyout.GTFlyoutPosition.Top, false));
        });
    }
}
