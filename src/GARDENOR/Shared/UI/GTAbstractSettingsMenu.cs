/*
 * Serves as the base control for settings menus. It holds the shared menu actions: deciding
 * whether switching user is offered, entering construction mode through the main view model, and
 * opening the knowledge base page. Shutdown and re-login are not done here; they are requested by
 * sending messages through GTMessenger.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Database.Model.Templates.System;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.ViewModel;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using NLog;

namespace GARDENOR.Shared.UI
{
    public abstract class GTAbstractSettingsMenu : UserControl
    {
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True only when system environment record 1 names an auth provider that is neither empty
        /// nor "Windows User". For example, provider "X" gives true and an empty provider gives
        /// false.
        /// </summary>
        protected bool CanSwitchUser()
        {
            string allowedProviders = GTDataBase.GetInstance().GetSystemEnv<IGTStandardSystemEnvs>(1L)?.AuthProvider;
            return !(allowedProviders.IsEmpty() || allowedProviders == "Windows User");
            
        }

        protected static void EnterConstructionMode()
        {
            GTAbstractMainViewModel.EnterConstructionMode();
        }

        protected void OpenKnowledgeBase(object? sender, RoutedEventArgs e)
        {
            try
            {
                // If the page cannot be launched, the exception is logged at debug level and
                // swallowed, so the menu handler never throws.
                Process.Start("https://gt-knowledgebase.example/");
            }
            catch (Exception ex)
            {
                Logger.Info("GENIUS TOOLS Knowledge Base could not be opened.");
                Logger.Debug(ex);
            }
        }

        protected void ReallyClose(object? sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTShutdownMessage());
        }

        protected void SwitchUser(object? sender, RoutedEventArgs e)
        {
            GTMessenger.Send(new GTReLoginMessage());
        }

    }
}
