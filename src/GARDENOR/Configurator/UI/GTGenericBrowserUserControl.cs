/*
 * A user control that does the same job as the browser page. A subclass passes its WebBrowser to
 * Init, and messages from GTMessenger then navigate it to local help files or hide and show it
 * around progress dialogs and ask-user prompts. Unlike the page, it has no flyout handler, always
 * hands its browser to ask-user messages, and drops all registrations with a single UnregisterAll
 * call on unload.
 */
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Shared.Messages;
using PostSharp.Patterns.Threading;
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
    [DispatcherObject]
    public class GTGenericBrowserUserControl : UserControl, IDisposable
    {
        private WebBrowser _browser;
        private bool _isInit;

        protected GTGenericBrowserUserControl()
        {
            GTMessenger.Register<GTHelpBrowseMessage>(this, Navigate);
            GTMessenger.Register<GTAskUserMessage>(this, SetWebBrowser);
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
        /// Must be called before the visibility and ask-user handlers have any effect, because
        /// until then they return at once.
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

            GTDispatcherHelper.CheckBeginInvokeOnUI(() => _browser.Visibility = Visibility.Collapsed);
        }

        private void GTGenericBrowserPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // UnregisterAll removes every message type this control registered, in one call.
            GTMessenger.UnregisterAll(this);
            Unloaded -= GTGenericBrowserPage_Unloaded;
        }

        private void LangChanged(object recipient, GTLangChangedMessage message)
        {
            try
            {
                // When Source is null, the resulting exception lands in the empty catch and the
                // current page stays as it is.
                var file = Path.GetFileName(_browser.Source.LocalPath);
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
                if (File.Exists(obj.Destination))
                    _browser?.Navigate(new Uri(obj.Destination));
            }
            catch
            {
            }
        }

        private void SetWebBrowser(object recipient, GTAskUserMessage obj)
        {
            if (!_isInit)
                return;

            GTDispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // IgnoreWebBrowser is not read here, so the browser is always added and then
                // collapsed.
                obj.WebBrowser.Add(_browser);
                _browser.Visibility = Visibility.Collapsed;
            });
        }

        private void ShowBrowser(object recipient, GTCloseProgressDialogMessage obj)
        {
            if (!_isInit)
                return;

            // Undoes CloseBrowser once the progress dialog closes.
            GTDispatcherHelper.CheckBeginInvokeOnUI(() => _browser.Visibility = Visibility.Visible);
        }
    }
}
