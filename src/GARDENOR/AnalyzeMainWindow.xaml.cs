/*
 * Hosts a MahApps hamburger menu whose page content comes from the shared frame in
 * GTCompareNavigation. The Initialized handler creates that frame and hooks its Navigated event,
 * and the first Loaded event navigates to the start page. Each navigation copies the page into the
 * menu, re-selects the matching menu item and shows or hides the back button. The constructor
 * stores the model and registry in static properties, so every instance shares them and the last
 * window built wins. Closing only hides the window.
 */
using System;
using System.Windows;
using MahApps.Metro.Controls;
using Shared.AppStatus;
using Shared.i18n;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using GARDENOR.Core;
using GARDENOR.Messages;
using GARDENOR.Shared.DApp.Creo.UI;
using MenuItem = Shared.ViewModel.GTMenuItem;

namespace GARDENOR
{
    public partial class AnalyzeMainWindow
    {

        /// <summary>
        /// Last menu item that triggered a navigation; it is restored as the selection after a
        /// command item runs, so the highlight stays on the page being shown.
        /// </summary>
        private MenuItem _currentSelectedMenuItem;
        
        /// <summary>
        /// Static so that pages shown in the frame can reach the model without a reference to the
        /// window; each new window replaces the value.
        /// </summary>
        public static GTCreoInfoViewModel Model { get; private set; }
        public static JalleMexRegistry Registry { get; private set; }
        
        public AnalyzeMainWindow(GTCreoInfoViewModel model, JalleMexRegistry registry)
        {
            InitializeComponent();
            Width = 1120;
            Model = model;
            Registry = registry;
            DataContext = new GARDENOR.ViewModel.GTAnalyzeCreoMainViewModel();
            
            // In admin state the window switches to the config style and swaps which header image
            // is visible.
            if (GTGlobals.AppStatus.Contains(GTAppStates.Admin))
            {
                Style = (System.Windows.Style)FindResource("GTConfigWindowStyle");
                StarterWindowImage.Visibility = Visibility.Collapsed;
                ConfigWindowImage.Visibility = Visibility.Visible;
            }

            // Fixed opaque brush for the top border, set in code rather than taken from the style.
            BorderTop.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 62, 78, 104));
            
            // Starting minimized applies only outside admin mode; a message then asks for the
            // StartMinimized state to be removed.
            if (GTGlobals.AppStatus.Contains(GTAppStates.StartMinimized) && !GTGlobals.AppStatus.Contains(GTAppStates.Admin))
            {
                WindowState = WindowState.Minimized;
                GTMessenger.Send(new GTRemoveAppStatus(GTAppStates.StartMinimized));
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        private void GoBack_OnClick(object sender, RoutedEventArgs e)
        {
            GTCompareNavigation.GoBack();
        }

        private void HamburgerMenuControl_OnItemInvoked(object sender, HamburgerMenuItemInvokedEventArgs e)
        {
            // The as-cast gives null for any other item type; such an item is not treated as
            // navigation, runs no command, and only has the selection reset.
            var item = e.InvokedItem as MenuItem;

            // The item is passed as navigation extra data, so SplitViewFrame_OnNavigated can
            // select exactly this item.
            if (item?.IsNavigation ?? false)
            {
                _currentSelectedMenuItem = item;
                GTCompareNavigation.Navigate(item.NavigationDestination, item);
            }
            else
            {
                // The command runs with an empty-string parameter only if CanExecute allows it;
                // the selection then goes back to the last navigation item and the options
                // selection is cleared.
                if (item?.Command is { } command && command.CanExecute("")) command.Execute("");
                HamburgerMenuControl.SelectedItem = _currentSelectedMenuItem;
                HamburgerMenuControl.SelectedOptionsItem = null;
            }

            HamburgerMenuControl.IsPaneOpen = false;
        }

        private void MetroWindow_Initialized(object s, EventArgs e)
        {
            // The frame's own navigation UI is hidden because the hamburger menu and GoBackButton
            // provide navigation.
            GTCompareNavigation.Frame = new System.Windows.Controls.Frame
            {
                NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden
            };
            GTCompareNavigation.Frame.Navigated += SplitViewFrame_OnNavigated;
            // The start page is deferred until the window has loaded.
            Loaded += NavigateStartPage;
        }

        private void NavigateStartPage(object sender, RoutedEventArgs e)
        {
            GTCompareNavigation.Navigate(new Uri("Shared/DApp/Creo/Definitions/ConfigValidation/UI/JalleMexInformation.xaml", UriKind.RelativeOrAbsolute));
            // Unsubscribing makes the start navigation run only once, even if Loaded is raised
            // again.
            Loaded -= NavigateStartPage;
        }

        private void SplitViewFrame_OnNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            HamburgerMenuControl.Content = e.Content;
            // ExtraData is set only by menu-driven navigation; for the start page or going back it
            // is null, and the view model looks the item up from the page URI.
            HamburgerMenuControl.SelectedItem = e.ExtraData ?? ((GARDENOR.ViewModel.GTAnalyzeCreoMainViewModel)DataContext).GetItem(e.Uri);
            HamburgerMenuControl.SelectedOptionsItem = e.ExtraData ?? ((GARDENOR.ViewModel.GTAnalyzeCreoMainViewModel)DataContext).GetOptionsItem(e.Uri);
            // Back is offered only when the frame's journal has an entry to return to.
            GoBackButton.Visibility = GTCompareNavigation.Frame.CanGoBack ? Visibility.Visible : Visibility.Collapsed;
        }

        ~AnalyzeMainWindow()
        {
            // A finalizer runs on the finalizer thread, not the UI thread, so removing the handler
            // is passed to GTDispatcherHelper.CheckBeginInvokeOnUI.
            try
            {
                GTDispatcherHelper.CheckBeginInvokeOnUI(() => GTCompareNavigation.Frame.Navigated -= SplitViewFrame_OnNavigated);
            }
            catch
            {
                // Not relevant while exiting.
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding keeps this instance, its frame subscription and the
            // static model alive, so the window can be shown again.
            e.Cancel = true;
            Hide();
        }
    }
}
