/*
 * A page that drives one WebBrowser, which a subclass supplies through Init, in response to
 * messages on GTMessenger. The constructor registers one handler per message type. Help-browse and
 * language messages navigate the browser to local files. Progress-dialog, flyout and ask-user
 * messages toggle its visibility. The visibility handlers do nothing until Init has run. Unloading
 * drops every registration, and Dispose releases the browser.
 */
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Shared.Messages;
using GARDENOR.Shared.UI;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.Util;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace GARDENOR.Configurator.UI
{
    public class GTGenericBrowserPage : GTPage, IDisposable
    {
        /// <summary>
        /// Set only by Init and null until a subclass calls it, which is why Dispose uses ?. on it.
        /// </summary>
        private WebBrowser _browser;
        /// <summary>
        /// Gates the visibility and ask-user handlers so they never reach _browser before Init.
        /// </summary>
        private bool _isInit;

        protected GTGenericBrowserPage()
        {
            GTMessenger.Register<GTHelpBrowseMessage>(this, Navigate);
            GTMessenger.Register<GTAskUserMessage>(this, SetWebBrowser);
            GTMessenger.Register<GTShowFlyout>(this, ShowHideBrowser);
            GTMessenger.Register<GTCloseProgressDialogMessage>(this, ShowBrowser);
            GTMessenger.Register<GTOpenProgressDialogMessage>(this, CloseBrowser);
            GTMessenger.Register<GTLangChangedMessage>(this, LangChanged);
            Unloaded += GTGenericBrowserPage_Unloaded;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                _browser?.Dispose();
        }

        /// <summary>
        /// Subclasses must call this with their own browser control, because the page never creates
        /// one.
        /// </summary>
        protected void Init(WebBrowser browser)
        {
            _isInit = true;
            _browser = browser;
        }

        private void CloseBrowser(object recipient, GTOpenProgressDialogMessage obj)
        {
            if (!_isInit)
                return;

            // An opening progress dialog hides the browser, and ShowBrowser makes it visible again
            // when the dialog closes.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => _browser.Visibility = Visibility.Collapsed);
        }

        private void GTGenericBrowserPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // All message registrations are dropped, so no message reaches this page after it unloads.
            GTMessenger.Unregister<GTHelpBrowseMessage>(this);
            GTMessenger.Unregister<GTAskUserMessage>(this);
            GTMessenger.Unregister<GTShowFlyout>(this);
            GTMessenger.Unregister<GTCloseProgressDialogMessage>(this);
            GTMessenger.Unregister<GTOpenProgressDialogMessage>(this);
            GTMessenger.Unregister<GTLangChangedMessage>(this);
            Unloaded -= GTGenericBrowserPage_Unloaded;
        }

        private void LangChanged(object recipient, GTLangChangedMessage message)
        {
            try
            {
                // Keeps only the file name of the current page, so a source ending in intro.html
                // gives intro.html, which GTAppUtil.GetHelpFile turns into a path. The browser
                // moves only if that file exists, and any exception leaves the current page shown.
                var file = Path.GetFileName(_browser.Source?.LocalPath);
                var destination = GTAppUtil.GetHelpFile(file);

                if (File.Exists(destination))
                    _browser.Navigate(new Uri(destination));
            }
            catch
            {
            }
        }

        private void Navigate(object recipient, GTHelpBrowseMessage obj)
        {
            try
            {
                // Only existing files are opened, so a missing destination or any exception leaves
                // the browser where it is.
                if (File.Exists(obj.Destination))
                    _browser.Navigate(new Uri(obj.Destination));
            }
            catch
            {
            }
        }

        private void SetWebBrowser(object recipient, GTAskUserMessage obj)
        {
            if (!_isInit)
                return;

            // The browser is collapsed whether or not it was handed to the message's collection.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (!obj.IgnoreWebBrowser)
                    obj.WebBrowser.Add(_browser);
                _browser.Visibility = Visibility.Collapsed;
            });
        }

        private void ShowBrowser(object recipient, GTCloseProgressDialogMessage obj)
        {
            if (!_isInit)
                return;

            GTDispatcherHelper.CheckBeginInvokeOnUI(() => _browser.Visibility = Visibility.Visible);
        }

        private void ShowHideBrowser(object recipient, GTShowFlyout obj)
        {
            if (!_isInit)
                return;

            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
                _browser.Visibility = obj.Show ? Visibility.Collapsed : Visibility.Visible);
        }
    }
}
